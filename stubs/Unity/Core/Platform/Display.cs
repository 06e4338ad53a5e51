// Stand-in for UnityEngine.Display (Unity engine): the monitors; one virtual monitor here.
namespace UnityEngine
{
    public class Display
    {
        static readonly Display s_Main = new Display();

        public static Display main { get { return s_Main; } }

        public int systemWidth { get; set; } = 1920;

        public int systemHeight { get; set; } = 1080;
    }
}
