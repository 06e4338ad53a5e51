// Stand-in for UnityEngine.Display (Unity engine): the monitors; one virtual monitor here.
namespace UnityEngine
{
    public class Display
    {
        static readonly Display s_Main = new Display();

        public static Display[] displays { get; } = { s_Main };

        public static Display main { get { return s_Main; } }

        public int systemWidth { get; set; } = 1920;

        public int systemHeight { get; set; } = 1080;

        public int renderingWidth { get { return Screen.width; } }

        public int renderingHeight { get { return Screen.height; } }

        public bool active { get; private set; } = true;

        public void Activate() { active = true; }

        public void Activate(int width, int height, int refreshRate) { active = true; }
    }
}
