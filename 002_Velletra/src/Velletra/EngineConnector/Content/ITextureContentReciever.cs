using System;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// A board that shows an image.
/// </summary>
public interface ITextureContentReciever
{
    event Action<Texture2D> OnTextureContentReceived;

    Task UpdateContent(Texture2D image, string extension);
}
