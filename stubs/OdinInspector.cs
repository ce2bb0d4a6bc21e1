// Stand-in for the part of the Odin Inspector (an outside library no registry serves) that the library calls.
namespace Sirenix.OdinInspector
{
    /// <summary>
    /// The kind of message that a validation shows in the inspector.
    /// </summary>
    public enum InfoMessageType
    {
        None,
        Info,
        Warning,
        Error
    }
}
