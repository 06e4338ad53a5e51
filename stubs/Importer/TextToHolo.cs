// Stand-in for the product's importer program: a text file into a .holo of one object showing
// the text on an area a metre wide and half a metre high, standing on the floor.
using System.IO;
using Velletra.Base.Math;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Importer
{
    public static class TextToHolo
    {
        public static bool IsText(string ext) => ext == ".txt";

        public static HoloRoot Convert(string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var root = new HoloRoot();
            var meta = Program.NewMetadata(root, name, true);
            meta.OverallBounds = new AxisAlignedBoundingBox(new Float3(-0.5f, 0, 0), new Float3(0.5f, 0.5f, 0));
            var ob = root.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Name = name;
            // UI units of a hundredth of a metre, as a world-space canvas has them.
            ob.OffsetTransform = new Matrix34(Float3.XAxis * 0.01f, Float3.YAxis * 0.01f, Float3.ZAxis * 0.01f, new Float3(0, 0.25f, 0));
            var text = root.CreateNewComponent<TextObjectHoloStreamComponent>(root.Find(ob.ComponentId));
            text.Text = File.ReadAllText(file);
            text.FontSize = 10;
            text.TextAreaWidth = 1f;
            text.TextAreaHeight = 0.5f;
            return root;
        }
    }
}
