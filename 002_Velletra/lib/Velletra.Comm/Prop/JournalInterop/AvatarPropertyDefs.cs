/*
 * Shared metadata for the properties an avatar drives. The left hand, right hand and head
 * transforms are in the Hidden category and marked LocalOnly, and the animation-state string is
 * also Hidden. The instances are static and shared, so a change to one reaches everything that
 * uses it.
 */
using Velletra.Comm.Content;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.Comm.Prop.JournalInterop
{
    /// <summary>The metadata of the properties an avatar drives.</summary>
    public static class AvatarPropertyDefs
    {
        public static readonly TransformPropertyMetadata Avatar_LeftHand_Meta = new TransformPropertyMetadata { Name = "Left Hand", Category = WellKnownPropertyCategories.Hidden, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly TransformPropertyMetadata Avatar_RightHand_Meta = new TransformPropertyMetadata { Name = "Right Hand", Category = WellKnownPropertyCategories.Hidden, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly TransformPropertyMetadata Avatar_Head_Meta = new TransformPropertyMetadata { Name = "Head", Category = WellKnownPropertyCategories.Hidden, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// Unlike the transforms, this one leaves SyncMethod at its default.
        /// </summary>
        public static readonly StringPropertyMetadata Avatar_AnimationState_Meta = new StringPropertyMetadata { Name = "Animation State", Category = WellKnownPropertyCategories.Hidden };
    }
}
