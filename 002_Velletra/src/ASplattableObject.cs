/*
 * Extends the splattable base with object process data and an async step that yields the content
 * to create.
 */
using Velletra.Comm.Comm.LocalTypes;
using System.Threading.Tasks;

public abstract class ASplattableObject: ASplattable, ISplattableObject
{
    protected SplatObjectProcessData objectProcessData = new SplatObjectProcessData();
    public abstract Task<ContentTypeLive> DoSplatAsync();
    public ISplatObjectProcessData ObjectProcessData { get { return objectProcessData; } }
}
