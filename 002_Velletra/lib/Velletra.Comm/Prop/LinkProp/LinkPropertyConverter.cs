using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.LinkProp
{
    /// <summary>Turns link generators into the form they travel in inside operations, and back.</summary>
    public static class LinkPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static LinkPropertyValue ToPb(this IGenerator<PropertyId> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<PropertyId> ?? generator;
            switch (generator?.Unwrap())
            {
                case LinkGeneratorConst c:
                    return new LinkPropertyValue { Constant = (c.Value ?? PropertyId.Empty).ToPb() };
                case LinkGeneratorRef r:
                    return new LinkPropertyValue { Ref = r.Ref.ToPb() };
                case LinkGeneratorExpression e:
                    return new LinkPropertyValue { Expr = e.JsFunction };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<PropertyId> FromPb(LinkPropertyValue pb)
        {
            switch (pb?.ValueCase ?? LinkPropertyValue.ValueOneofCase.None)
            {
                case LinkPropertyValue.ValueOneofCase.Constant:
                    return new LinkGeneratorConst(pb.Constant.FromPb());
                case LinkPropertyValue.ValueOneofCase.Ref:
                    return new LinkGeneratorRef(pb.Ref.FromPb());
                case LinkPropertyValue.ValueOneofCase.Expr:
                    return new LinkGeneratorExpression(pb.Expr);
                default:
                    throw new ArgumentException("The link value in the operation is empty");
            }
        }
    }
}
