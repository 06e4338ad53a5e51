/*
 * Edits a constant four-component vector through four text fields. Each field is bound by key to a
 * double setting that is shown with three decimals. Changing any component rebuilds the whole
 * constant and sends change, then commit. Metadata controls whether the Z and W fields are
 * visible. Incoming values are written back into the settings with events suppressed, so loading a
 * value does not echo it as an edit.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using UnityEngine;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Comm.Comm.LiveTypes;
using VectorProp = Velletra.Comm.Prop.VectorProp;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

namespace Velletra.UI.Content
{
	public class VectorConstEditor : AGeneratorEditor<Float4, VectorProp.VectorGeneratorMetadata>
	{
		/// <summary>
		/// True only while ValueUpdated writes incoming components, so OnChangedEvent ignores those
		/// writes.
		/// </summary>
		private bool debounce;

		private ISetting<double> x = new Setting<double>(),
								 y = new Setting<double>(),
								 z = new Setting<double>(),
								 w = new Setting<double>();

		[SerializeField] private VelletraInputField X, Y, Z, W;

		protected override void DoSetup()
		{
			// Text that cannot be parsed maps back to the current value, so entering "abc" leaves
			// X unchanged, while 2 is shown as "2.000".
			changeableStrings["X"] = x.Translating(v => v.ToString("F3"), s => s.ParseSingle() ?? x.Value);
			x.ChangedEvent += OnChangedEvent;
			changeableStrings["Y"] = y.Translating(v => v.ToString("F3"), s => s.ParseSingle() ?? y.Value);
			y.ChangedEvent += OnChangedEvent;
			changeableStrings["Z"] = z.Translating(v => v.ToString("F3"), s => s.ParseSingle() ?? z.Value);
			z.ChangedEvent += OnChangedEvent;
			changeableStrings["W"] = w.Translating(v => v.ToString("F3"), s => s.ParseSingle() ?? w.Value);
			w.ChangedEvent += OnChangedEvent;

			// Finishing an edit commits even when no value changed.
			X.onEndEdit.AddListener(v => commit?.Invoke());
			Y.onEndEdit.AddListener(v => commit?.Invoke());
			Z.onEndEdit.AddListener(v => commit?.Invoke());
			W.onEndEdit.AddListener(v => commit?.Invoke());

			// Both start hidden until MetaUpdated sets them from the usage.
			bools["wVis"] = new Setting<bool>(false);
			bools["zVis"] = new Setting<bool>(false);
		}

		public override void MetaUpdated(VectorProp.VectorGeneratorMetadata meta)
		{
			((ISetting<bool>)bools["wVis"]).Value = meta?.Edit?.Usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Float4 || meta?.Edit?.Usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Quaternion;

			// Z is shown when there is no edit metadata or the usage is a 3- or 4-component kind;
			// any other usage hides it.
			var usage = curMeta?.Edit?.Usage;
			((ISetting<bool>)bools["zVis"]).Value = curMeta?.Edit == null
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Position
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Scale
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Float3
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Quaternion
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Euler
				|| usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Float4;
		}

		public override void ValueUpdated(IGenerator<Float4> newvalue)
		{
			// Non-constant generators leave the fields unchanged.
			if (newvalue is not VectorProp.VectorGeneratorConst c)
				return;

			// Without this flag, each of the four assignments would raise a change and commit with
			// a partly updated vector.
			debounce = true;

			x.Value = c.Value.x;
			y.Value = c.Value.y;
			z.Value = c.Value.z;
			w.Value = c.Value.w;

			debounce = false;
		}

		/// <summary>
		/// Unsubscribes the handlers added in DoSetup.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			x.ChangedEvent -= OnChangedEvent;
			y.ChangedEvent -= OnChangedEvent;
			z.ChangedEvent -= OnChangedEvent;
			w.ChangedEvent -= OnChangedEvent;
		}

		private void OnChangedEvent(double _nv, double _ov)
		{
			if (debounce) return;

			// A single component edit sends all four current values, for example editing Y to 5 on
			// (1,2,3,0) sends (1,5,3,0).
			change?.Invoke(new VectorProp.VectorGeneratorConst(new Float4(x.Value, y.Value, z.Value, w.Value)));
			commit?.Invoke();
		}
	}
}
