/*
 * Carries what a generator editor element needs, and once the element is built it passes the
 * editing model, change callback, depth and property context to the element's
 * PropertyGeneratorEditor. Equality and hashing use only EditModel, so two options for the same
 * model count as equal whatever their other fields hold.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.UI.Content
{
    public class GeneratorEditorOption : IVelletraElement
    {
        public GeneratorEditingModel EditModel;
        public System.Action<bool> AlertChange;
        public int Depth;
        public Velletra.Comm.Prop.PropertySetManager PropertyContext;

        public GeneratorEditorOption(GeneratorEditingModel editModel, System.Action<bool> alertChange, int depth, Velletra.Comm.Prop.PropertySetManager propertyContext)
        {
            EditModel = editModel;
            AlertChange = alertChange;
            Depth = depth;
            PropertyContext = propertyContext;
        }
        
        public void ElementBuilt(UnityEngine.GameObject element)
        {
            element.GetComponent<PropertyGeneratorEditor>().Setup(EditModel, AlertChange, Depth, PropertyContext);
        }

        protected bool Equals(GeneratorEditorOption other)
        {
            return object.Equals(EditModel, other.EditModel);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a subclass instance never equals a base instance, even
            // when both have the same model.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((GeneratorEditorOption) obj);
        }

        public override int GetHashCode()
        {
            return (EditModel != null ? EditModel.GetHashCode() : 0);
        }
    }
}
