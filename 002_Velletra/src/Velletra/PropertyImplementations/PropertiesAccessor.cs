/*
 * Keeps the container passed to Setup so other code can read it. Properties is null before Setup
 * and after Shutdown.
 */
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using UnityEngine;
 
namespace Velletra.PropertyImplementations
{
	public class PropertiesAccessor : MonoBehaviour, IPropertyBoundComponent
	{
		public PropertySetManager Properties { get; private set; }
		
		public void Setup(PropertySetManager container) => Properties = container;
		public void Shutdown() => Properties = null;
	}
}
