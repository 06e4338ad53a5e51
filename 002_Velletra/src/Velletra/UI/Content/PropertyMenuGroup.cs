/*
 * Builds one property group of a properties menu from a live dictionary of properties. Properties
 * are split into regular and advanced lists by their meta Advanced flag, and each list is sorted
 * and turned into menu options that are exposed as element lists. For every property entering
 * either sorted list, PropAdded combines its UI-visibility generator with a content-policy check,
 * and ResolveAllPropsVisSetting ORs all of these into AnyPropsVis. PropRemoved undoes that
 * tracking, and ExpandGroup flips the expansion state that gates both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.EngineConnector;
using Velletra.SystemProxy;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class PropertyMenuGroup : MenuBindingsAttachment
	{
		/// <summary>
		/// Starts expanded and is flipped by ExpandGroup; both HasRegularProperties and
		/// CanShowAdvancedProperties are false while it is false.
		/// </summary>
		private readonly Setting<bool> groupExpanded = new Setting<bool>(true);
		private readonly Setting<bool> advancedExpanded = new Setting<bool>(false);
		private NotifyDictionary<string, IProperty> advancedProps;

		/// <summary>
		/// Holds one combined visibility setting for each property currently in either sorted list;
		/// PropAdded adds entries and PropRemoved removes them.
		/// </summary>
		private Dictionary<IProperty, IReadonlySetting<bool>>
			allPropsVis = new Dictionary <IProperty, IReadonlySetting<bool>>();

		/// <summary>
		/// Holds one cleanup action per tracked property, run and removed by PropRemoved.
		/// </summary>
		private Dictionary<IProperty, Action> allPropsDisposalActions = new Dictionary<IProperty, Action>();

		/// <summary>
		/// Published as AnyPropsVis; it stays false until a tracked property reports visible.
		/// </summary>
		private ISetting<bool> anyPropsVisSetting = new Setting<bool>(false);

		public void Setup(PropertiesMenu propsMenu, IReadonlyNotifyDictionary<string, IProperty> notifyList,
			PropertiesMenu.PropertyGroupKey propertyGroupKey, bool isFromSubPart)
		{
			// Each stage here filters, maps to a list ordered by identifier, reorders by Order,
			// then translates into menu options; every stage is disposed together with this
			// component.
			var nonadvancedProps = new NotifyDictionaryFilterer<string, IProperty>(notifyList,
				(s, property) => property.BaseMeta.Value?.Advanced == false);
			nonadvancedProps.DisposeOnDestroy(this);

			var nonadvancedPrimitiveProps =
				new NotifyDictionaryListMapper<string, IProperty, IProperty>(nonadvancedProps.Result, ((s, ile) => ile),
					(Comparison<IProperty>)((a, b) => string.Compare(((IPropertyValue)a).Identifier, ((IPropertyValue)b).Identifier)));
			nonadvancedPrimitiveProps.DisposeOnDestroy(this);

			// A missing meta or Order counts as 200, so an item with Order 150 sorts before one
			// without Order, and one with 250 sorts after it.
			var nonadvancedMainPrimitivePropSorted = new NotifyListSorter<IProperty>(nonadvancedPrimitiveProps.Result,
				new OrderFunc<IProperty>((prop, other) =>
				{
					float order = prop.BaseMeta.Value?.Order ?? 200f;

					return order.CompareTo(other.BaseMeta.Value?.Order ?? 200f);
				}, false));
			nonadvancedMainPrimitivePropSorted.DisposeOnDestroy(this);

			// Each option gets a setting that follows the item just before it in the sorted list.
			var propertyMenuOptions = new NotifyListTranslator<IProperty, PropertyMenuOption>(nonadvancedMainPrimitivePropSorted.Result, e => new PropertyMenuOption(e, propsMenu, new NotifyListPrevValueSetting<IProperty>(e, nonadvancedMainPrimitivePropSorted.Result)));
			propertyMenuOptions.DisposeOnDestroy(this);

			// Binds visibility tracking to membership of the sorted list, so adds and removals
			// drive PropAdded and PropRemoved.
			nonadvancedMainPrimitivePropSorted.Result.BindAll(PropAdded, PropRemoved);

			var advancedFilter = new NotifyDictionaryFilterer<string, IProperty>(notifyList,
				(s, property) => property.BaseMeta.Value?.Advanced ?? false);
			advancedFilter.DisposeOnDestroy(this);

			var advancedPrimitiveProps =
				new NotifyDictionaryListMapper<string, IProperty, IProperty>(advancedFilter.Result, ((s, ile) => ile),
					(Comparison<IProperty>)((a, b) => string.Compare(((IPropertyValue)a).Identifier, ((IPropertyValue)b).Identifier)));
			advancedPrimitiveProps.DisposeOnDestroy(this);

			var advancedMainPrimitivePropSorted = new NotifyListSorter<IProperty>(advancedPrimitiveProps.Result,
				new OrderFunc<IProperty>((prop, other) =>
				{
					float order = prop.BaseMeta.Value?.Order ?? 200f;

					return order.CompareTo(other.BaseMeta.Value?.Order ?? 200f);
				}, false));
			advancedMainPrimitivePropSorted.DisposeOnDestroy(this);

			var advancedPropertyMenuOptions = new NotifyListTranslator<IProperty, PropertyMenuOption>(advancedMainPrimitivePropSorted.Result, e => new PropertyMenuOption(e, propsMenu, new NotifyListPrevValueSetting<IProperty>(e, advancedMainPrimitivePropSorted.Result)));
			advancedPropertyMenuOptions.DisposeOnDestroy(this);

			advancedMainPrimitivePropSorted.Result.BindAll(PropAdded, PropRemoved);

			// Worked example: category id "Lighting" and container name "Lamp" give "Lighting -
			// Lamp" for a sub part, otherwise "Lighting"; a null category id becomes "".
			string name = ((IPropertyValue<string>)propertyGroupKey.InContainer.GetStringProperty("name")).Current.Value.Value;
			string propName = propertyGroupKey.Category.Id ?? "";

			if (isFromSubPart && !string.IsNullOrEmpty(name))
			{
				propName += " - " + name;
			}

			bools["AnyPropsVis"] = anyPropsVisSetting;
			strings["PropertyName"] = new Setting<string>(propName);

			bools["AdvancedExpanded"] = advancedExpanded;
			changeableBools["AdvancedExpanded"] = advancedExpanded;

			// Gives "Less" while advanced options are expanded, so the label names the action that
			// the next click performs.
			strings["ExpandedMoreLessString"] = advancedExpanded.Translating(b => b ? "Less" : "More");

			// True only while the regular list has at least one option and the group is expanded.
			bools["HasRegularProperties"] = propertyMenuOptions.Result.CountSetting.Translating(c => c > 0)
				.AndSetting(groupExpanded);

			bools["CanShowAdvancedProperties"] = advancedPropertyMenuOptions.Result.CountSetting.Translating(c => c > 0)
				.AndSetting(groupExpanded);

			bools["GroupExpanded"] = groupExpanded;
			changeableBools["GroupExpanded"] = groupExpanded;

			elementLists["Properties"] = propertyMenuOptions.Result;
			elementLists["AdvancedProperties"] = advancedPropertyMenuOptions.Result;
		}

		private void PropAdded(IProperty prop)
		{
			// Checks the policy key "space:properties:" plus the identifier against the property's
			// container; the handle lives until this component is destroyed, not until the
			// property is removed.
			var evalHandle = RoleAndPermissionHelpers.EvaluateContentPolicy($"space:properties:{((IPropertyValue)prop).Identifier}",
				((IPropertyValue)prop).Container);
			evalHandle.DisposeOnDestroy(this);

			// Produces a new evaluator whenever the meta changes, or null when the meta has no
			// UI-visibility generator.
			var visValueDyn =
				prop.BaseMeta.Translating(m =>
				{
					if (m?.UiVisibility == null)
						return null;

					return new GeneratorLiveValueEvaluator<bool>(m.UiVisibility,
						new GeneratorContext(((IPropertyValue)prop).Container));
				});

			ISetting<bool> vis = new Setting<bool>(true);

			IDisposable evalHook = null;
			// On each change the previous evaluator and its subscription are disposed first, so
			// only the newest evaluator writes to vis; with no generator the property counts as
			// visible.
			visValueDyn.Bind(((n, o) =>
			{
				o?.Dispose();

				evalHook?.Dispose();
				evalHook = null;

				if (n != null)
				{
					evalHook = n.CurrentValue.Bind(cv =>
					{
						vis.Value = cv;
					});
				}
				else
				{
					vis.Value = true;
				}
			}));

			// Disposes whichever evaluator and subscription are current when the property is
			// removed.
			Action evalDisposal = () =>
			{
				visValueDyn.Value?.Dispose();
				evalHook?.Dispose();
			};

			allPropsDisposalActions[prop] = evalDisposal;
			// The property counts as visible only when its UI visibility and the policy result are
			// both true; the binding reruns the OR whenever that combination changes.
			allPropsVis[prop] = vis.AndSetting(evalHandle.LiveValue);
			allPropsVis[prop].Bind(ResolveAllPropsVisSetting);
			// Recomputes at once so that the new entry counts immediately.
			ResolveAllPropsVisSetting();
		}

		private void PropRemoved(IProperty prop)
		{
			// Both lookups are guarded, so removing a property that has no entries only recomputes
			// the flag.
			if (allPropsDisposalActions.ContainsKey(prop)) 
			{
				allPropsDisposalActions[prop]?.Invoke();
				allPropsDisposalActions.Remove(prop);
			}

			if (allPropsVis.ContainsKey(prop))
				allPropsVis.Remove(prop);

			ResolveAllPropsVisSetting();
		}

		private void ResolveAllPropsVisSetting()
		{
			// With no tracked properties, Any returns false.
			anyPropsVisSetting.Value = allPropsVis.Any(apv => apv.Value.Value);
		}

		public void ExpandGroup()
		{
			groupExpanded.Toggle();
		}

		/// <summary>
		/// Describes one row of the property list; equality and hashing use only Prop, so two
		/// options built for the same property compare equal.
		/// </summary>
		private class PropertyMenuOption : IVelletraElement
		{
			public IProperty Prop;
			public PropertiesMenu PropsMenu;
			public NotifyListPrevValueSetting<IProperty> PrevProp;

			public PropertyMenuOption(IProperty prop, PropertiesMenu propsMenu, NotifyListPrevValueSetting<IProperty> prevProp)
			{
				Prop = prop;
				PropsMenu = propsMenu;
				PrevProp = prevProp;
			}

			public void ElementBuilt(GameObject element)
			{
				// The built element must carry a PropertyRootEditor, which receives the property,
				// the menu and the previous-item setting.
				element.GetComponent<PropertyRootEditor>().Setup(Prop, PropsMenu, PrevProp);
			}

			protected bool Equals(PropertyMenuOption other)
			{
				return Equals(Prop, other.Prop);
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj)) return false;
				if (ReferenceEquals(this, obj)) return true;
				if (obj.GetType() != this.GetType()) return false;
				return Equals((PropertyMenuOption)obj);
			}

			public override int GetHashCode()
			{
				return (Prop != null ? Prop.GetHashCode() : 0);
			}
		}
	}
}
