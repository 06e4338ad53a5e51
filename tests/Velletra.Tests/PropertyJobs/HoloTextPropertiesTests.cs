using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Prop;
using Velletra.Example;
using Velletra.PropertyImplementations;
using Xunit;

namespace Velletra.Tests.PropertyJobs
{
    /// <summary>The properties a dropped text file's text part defines.</summary>
    [Collection("UnityEngine")]
    public class HoloTextPropertiesTests
    {
        /// <summary>A text file dropped on the window is built with a text part whose part type ("text") is described as the Part Type, not as a second Type.</summary>
        [Fact]
        public void TextPartDescribesItsPartTypeAsPartType()
        {
            using var program = Editing.Join();
            var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-text").FullName, "notes.txt");
            File.WriteAllText(file, "Meet at the crane.");
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
            PropertySetManager part = null;
            Assert.True(program.RunUntil(() => (part = TextPart())?.AllProperties.ContainsKey("parttype") == true, 60), program.Screen);
            Assert.Equal("Part Type", part.AllProperties["parttype"].BaseMeta.Value.Name);
            program.Quit();
        }

        /// <summary>The container of the text part in the room, once the room has built the dropped file; null before.</summary>
        private static PropertySetManager TextPart()
        {
            var text = Singletons.SessionObjectTracker().AllSessionObjects().Values.Where(o => o.isObjectRoot && o.obj != null)
                .SelectMany(o => o.obj.GetComponentsInChildren<HoloTextProperties>(true)).FirstOrDefault();
            return text?.GetComponent<PropertiesAccessor>()?.Properties?.SearchForContainer(new PropertyId("../" + text.TextComponentId));
        }
    }
}
