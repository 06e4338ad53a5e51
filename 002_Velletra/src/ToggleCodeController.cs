using UnityEngine;

/// <summary>
/// Builds up typed characters, clearing them after timeoutDuration seconds with no new input.
/// </summary>
public class ToggleCodeController : MonoBehaviour
{
	public void Update()
	{

		if (Input.inputString.Length > 0)
		{
			// Each new keystroke pushes the clearing deadline back by timeoutDuration.
			timeoutTime = Time.time + timeoutDuration;
			userInput += Input.inputString;
		}
		else if (Time.time > timeoutTime)
		{
			if (userInput.Length > 0)
			{
				userInput = "";//empty the string only after it has no change for n seconds
			}
		}
	}

	float timeoutDuration =1;
	float timeoutTime;
	string userInput = "";
}
