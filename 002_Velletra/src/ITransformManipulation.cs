/// <summary>
/// One step of a transform change (move, rotate, scale); applied in order by TransformManipulation.
/// </summary>
public interface ITransformManipulation
{
    TransformData ApplyTo(TransformData td);
}
