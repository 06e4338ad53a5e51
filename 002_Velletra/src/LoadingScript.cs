/*
 * Startup component that sets the window title and asks for fullscreen when a maximizer is
 * available. It places a logo in front of the main camera, then loads the scene at build index 1
 * after half a second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScript : MonoBehaviour
{
    //The object that will be animating during loading time
    public GameObject logoObjectPrefab;
    public GameObject logoObjectPrefabPico;
    public GameObject LogoObjectPrefabML;
    public GameObject logoObjectPrefabQuest;
    public GameObject logoObjectPrefabLenovo;
    public GameObject StoreMobileRef;

    private const int sceneToLoad = 1;
    private const float distance = 20;

    private GameObject logoObj;

    void Start()
    {
        DeviceBasedInterfaceProvider.WindowNameChanger().ChangeWindowName("PriraVik (2025.1.22)");
        DeviceBasedInterfaceProvider.WindowMaximizer()?.InitWindowFullscreen();

        logoObj = Instantiate(logoObjectPrefab.gameObject);

        // The logo goes 20 units along the camera's forward, then is forced to height 2 and turned
        // to the camera's yaw only, so it stands upright whatever the camera's pitch.
        var spawnPosition = Camera.main.transform.position + (Camera.main.transform.forward * distance);
        spawnPosition.y = 2;
        logoObj.transform.position = spawnPosition;
        logoObj.transform.eulerAngles = new Vector3(0, Camera.main.transform.eulerAngles.y, 0);

        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(.5f);

        // Loads the scene at build index 1 in single mode, which replaces the loading scene once
        // it completes; the loop only waits.
        AsyncOperation progress = SceneManager.LoadSceneAsync(sceneToLoad);

        while (!progress.isDone)
        {
            yield return null;
        }
    }
}
