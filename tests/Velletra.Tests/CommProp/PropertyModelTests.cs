/*
 * Tests for the property model. An edit made through an editing model becomes an operation, which
 * changes a property only when applied, reaches a second tree the same way and can be reverted. A
 * vector property follows another by reference. An expression generator is checked when parsed and
 * recomputes when its inputs change.
 */
using Esprima;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.VectorProp;
using Xunit;

namespace Velletra.Tests.CommProp
{
    public class PropertyModelTests
    {
        private static readonly ScalarPropertyMetadata Meta = ScalarPropertyMetadata.New("Fog Density", WellKnownPropertyCategories.Material);

        [Fact]
        public void EditThroughGeneratorTravelsAsOperationAndReachesEveryClient()
        {
            var sender = new PropertySetManager();
            var other = new PropertySetManager();
            foreach (var tree in new[] { sender, other })
                tree.GetContainer("room").DefineScalarProperty("fogDensity", 1, Meta);
            var prop = sender.GetContainer("room").GetScalarProperty("fogDensity");

            // The editing model stays bound to the property for the using block and is released
            // when the block ends.
            var model = (GeneratorEditingModel<double, ScalarGeneratorMetadata>)prop.EditingModelForProperty(sender.FactorySet);
            using (model.BindEditingModelToProperty(prop, sender.FactorySet))
            {
                model.UpdateGenerator(new ScalarGeneratorConst(0.25));
                // The operation carries the property's absolute id and the model's constructed
                // generator, so any tree holding /room/fogDensity can apply it.
                var op = PropertyOperationHelpers.BuildScalarPropertyOp(prop.AbsoluteId, model.Construct().ToPb());

                Assert.Equal(1, prop.ValueOrThrow()); // an edit changes nothing until its operation comes back
                foreach (var tree in new[] { sender, other })
                    PropertyOperationHelpers.ApplyPropertyUpdate(tree, op);

                Assert.Equal(0.25, prop.ValueOrThrow());
                Assert.Equal(0.25, other.SearchForScalarProperty(new PropertyId("/room/fogDensity")).ValueOrThrow());
                // The applied value is recorded under the user assignment id.
                Assert.Equal(WellKnownAssignmentIds.User, prop.CurrAssignmentId.Value);

                // Reverting on the sender alone restores the default 1 there.
                PropertyOperationHelpers.RevertPropertyUpdate(sender, op);
                Assert.Equal(1, prop.ValueOrThrow());
            }
        }

        [Fact]
        public void ReferenceFollowsItsSource()
        {
            var material = new PropertySetManager().GetContainer("assets").GetContainer("mat1");
            var uvMeta = VectorPropertyMetadata.New("UV", WellKnownPropertyCategories.Material);
            material.DefineVectorProperty("_Uvs", new Float4(1, 1, 0, 0), uvMeta);
            material.DefineVectorProperty("Albedo_Uvs", new Float4(0, 0, 0, 0), uvMeta);
            var follower = material.GetVectorProperty("Albedo_Uvs");
            // The reference uses the relative id _Uvs, which resolves to the property in the
            // follower's own container.
            follower.UpdateValue(WellKnownAssignmentIds.User, WellKnownAssignmentIds.UserPriority, new VectorGeneratorRef(new PropertyId("_Uvs")));

            Assert.Equal(new Float4(1, 1, 0, 0), follower.ValueOrThrow());
            material.GetVectorProperty("_Uvs").UpdateValue(WellKnownAssignmentIds.User, WellKnownAssignmentIds.UserPriority, new VectorGeneratorConst(new Float4(2, 2, 0.5f, 0)));
            Assert.Equal(new Float4(2, 2, 0.5f, 0), follower.ValueOrThrow());
        }

        [Fact]
        public void BadExpressionIsRefusedAndGoodOneFollowsItsInputs()
        {
            // The trailing operator fails to parse, so the check throws before any property is
            // touched.
            Assert.ThrowsAny<ParserException>(() => AExpressionEvaluator.CheckExpressionValidityOrThrow("prop(\"a\") *"));

            var node = new PropertySetManager().GetContainer("objects").GetContainer("o1");
            node.DefineScalarProperty("a", 2, Meta);
            node.DefineScalarProperty("b", 0, Meta);
            var b = node.GetScalarProperty("b");
            b.UpdateValue(WellKnownAssignmentIds.User, 0, new ScalarGeneratorExpression("prop(\"a\") * 10"));
            // a is 2, so 2 * 10 = 20; after a is changed to 3, b gives 30 without being
            // reassigned.
            Assert.Equal(20, b.ValueOrThrow());

            node.GetScalarProperty("a").UpdateValue(WellKnownAssignmentIds.User, 0, new ScalarGeneratorConst(3));
            Assert.Equal(30, b.ValueOrThrow());

            b.UpdateValue(WellKnownAssignmentIds.User, 0, new ScalarGeneratorExpression("prop(\"missing\")"));
            // A reference to a missing property is reported in the current value's Error instead
            // of being thrown.
            Assert.NotNull(b.Current.Value.Error);
        }
    }
}
