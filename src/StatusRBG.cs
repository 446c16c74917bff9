/// <summary>
/// A fired RBG ball: Rushing while it flies, Static while it grows, Expanded once grown, Failed past the line.
/// </summary>
public enum StatusRBG
{
    Rushing,
    Static,
    Expanded,
    Failed
}
