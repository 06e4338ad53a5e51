/*
 * Computes permission flags for a context menu over the selected library entries, then runs the
 * menu's actions on that selection. Setup must run first. It stores both lists and computes each
 * flag once from the selection as it stands, wrapping the result in a new Setting<bool>. The
 * action methods act on the stored selection: they promote or unpromote it, open a delete dialog
 * that also gets the recent uploads list, request thumbnail or LOD work for each data entry, or
 * copy metadata.
 */
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Contexts
{
    public class ContextMenuLibraryEntryNew : MenuBindingsAttachment
    {
        private NotifyList<ILibraryEntry> selectedLibraryEntries;
        private NotifyList<ILibraryEntry> recentUploads;

        public void Setup(NotifyList<ILibraryEntry> selectedLibraryEntries, NotifyList<ILibraryEntry> recentUploads)
        {
            this.selectedLibraryEntries = selectedLibraryEntries;
            this.recentUploads = recentUploads;

            // Delete is allowed only if every entry reports CanDelete true and every data entry
            // also passes the library delete content policy. The first failure ends the scan. An
            // empty selection leaves PermissionToDelete true.
            bool anyNoDelete = false;
            foreach (var sle in selectedLibraryEntries)
            {
                if (!sle.CanDelete.Value)
                {
                    anyNoDelete = true;
                    break;
                }

                if (sle is NotifyDataLibraryEntry nde && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:deleteDataFromLibrary", nde.Ob))
                {
                    anyNoDelete = true;
                    break;
                }
            }
            bools["PermissionToDelete"] = new Setting<bool>(!anyNoDelete);

            //ContentPolicies
            bool globalPromote = true, globalUnPromote = true;
            // The promote and unpromote policies are checked separately for each data entry. Any
            // entry that is not a data entry disables both and ends the loop. For example, two
            // data entries where only the second fails the unpromote policy give globalPromote
            // true and globalUnPromote false.
            foreach (var ple in selectedLibraryEntries)
            {
                if (ple is NotifyDataLibraryEntry nde)
                {
                    if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:promoteLibraryContent", nde.Ob))
                        globalPromote = false;
                    if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:unpromoteLibraryContent", nde.Ob))
                        globalUnPromote = false;
                }
                else
                {
                    globalPromote = false;
                    globalUnPromote = false;
                    break;
                }
            }

            // This needs the policies to pass and at least one promotable entry that can be
            // promoted and is not yet promoted. Because the expressions are the same,
            // PermissionToPromote always equals CanPromote, and the two unpromote flags below are
            // also equal. An empty selection makes all four false.
            bools["PermissionToPromote"] =
                new Setting<bool>(globalPromote && selectedLibraryEntries.Any(sle => sle is IPromotableLibraryEntry { CanPromote: { Value: true }, IsPromoted: { Value: false } }));
            bools["CanPromote"] =
                new Setting<bool>(globalPromote && selectedLibraryEntries.Any(sle => sle is IPromotableLibraryEntry { CanPromote: { Value: true }, IsPromoted: { Value: false } }));

            bools["PermissionToUnPromote"] =
                new Setting<bool>(globalUnPromote && selectedLibraryEntries.Any(sle => sle is IPromotableLibraryEntry { CanUnPromote: { Value: true }, IsPromoted: { Value: true } }));

            bools["CanUnPromote"] =
                new Setting<bool>(globalUnPromote && selectedLibraryEntries.Any(sle => sle is IPromotableLibraryEntry { CanUnPromote: { Value: true }, IsPromoted: { Value: true } }));

            bools["DevEnvBuild"] = new Setting<bool>(AppInfo.DeveloperEnvironmentBuild);

            // Thumbnail and LOD requests are offered only in developer-environment builds and only
            // when at least one data entry is selected.
            bools["CanRequestThumbs"] = new Setting<bool>(AppInfo.DeveloperEnvironmentBuild && selectedLibraryEntries.Any(sle => sle is NotifyDataLibraryEntry));

            bools["CanRequestLOD"] = new Setting<bool>(AppInfo.DeveloperEnvironmentBuild && selectedLibraryEntries.Any(sle => sle is NotifyDataLibraryEntry));
        }

        public void UnPromote(VelletraPointerEvent cpe)
        {
            // Acts on every promotable entry whatever its current promoted state; entries that are
            // not promotable are skipped.
            selectedLibraryEntries.OfType<IPromotableLibraryEntry>().ForEach(ple => ple.UnPromote());
        }

        public void Promote(VelletraPointerEvent cpe)
        {
            selectedLibraryEntries.OfType<IPromotableLibraryEntry>().ForEach(ple => ple.Promote());
        }

        public void Delete(VelletraPointerEvent cpe)
        {
            DialogHelper.Create.LibraryDelete(cpe.Context, "deleteLibraryObs", selectedLibraryEntries, recentUploads);
        }

        public void RequestThumb(VelletraPointerEvent cpe)
        {
            // Each data entry gets its own Task.Run. The tasks are not awaited, so the method
            // returns before the requests complete.
            foreach (var sle in selectedLibraryEntries.OfType<NotifyDataLibraryEntry>())
                Task.Run(() => RestCommunicationHelpers.ContentComm.PostObjectRequestWorkThumbnail(sle.Ob.Id));
        }

        public void RequestLOD(VelletraPointerEvent cpe)
        {
            foreach (var sle in selectedLibraryEntries.OfType<NotifyDataLibraryEntry>())
                Task.Run(() => RestCommunicationHelpers.ContentComm.PostObjectRequestWorkLOD(sle.Ob.Id));
        }

        public void CopyMetadata(VelletraPointerEvent cpe)
        {
            // Metadata dumps are joined with a comma and CRLF between them, so two entries give
            // "A,\r\nB".
            HelperFunctions.CopyTextToClipboard(string.Join(",\r\n", selectedLibraryEntries.Select(le => le.MetadataDump())));
        }
    }
}
