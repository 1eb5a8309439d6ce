namespace BrateLix.General
{
    /// <summary>
    /// 层：LayerMask.NameToLayer 的值（内置 8 层之后是 Config/Layers 的顺序）
    /// </summary>
    public class LayerType
    {
        public const int LayerUIEffect = 14;
    }
}
