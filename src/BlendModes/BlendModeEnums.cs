/*
 * Declares three enums in the BlendModes namespace: 22 blend modes numbered 0 to 21, the object
 * kinds a blend can apply to, and three render modes. Every value is an explicit integer, so a
 * stored number keeps meaning the same name.
 */
namespace BlendModes
{
    /// <summary>
    /// 混合模式
    /// </summary>
    public enum BlendMode
    {
        /// <summary>
        /// Normal is 0, so a BlendMode field left at its default value reads as Normal.
        /// </summary>
        Normal = 0,
        Darken = 1,
        Multiply = 2,
        ColorBurn = 3,
        LinearBurn = 4,
        DarkerColor = 5,
        Lighten = 6,
        Screen = 7,
        ColorDodge = 8,
        LinearDodge = 9,
        LighterColor = 10,
        Overlay = 11,
        SoftLight = 12,
        HardLight = 13,
        VividLight = 14,
        LinearLight = 15,
        PinLight = 16,
        HardMix = 17,
        Difference = 18,
        Exclusion = 19,
        Subtract = 20,
        Divide = 21,
    }

    /// <summary>
    /// 对象类型
    /// </summary>
    public enum ObjectType
    {
        Unknown = 0,
        UIDefault = 1,
        UIDefaultFont = 2,
        SpriteDefault = 3,
        MeshDefault = 4,
        ParticleDefault = 5,
    }

    /// <summary>
    /// 渲染模式
    /// </summary>
    public enum RenderMode
    {
        Grab = 0,
        UnifiedGrab = 1,
        Framebuffer = 2,
    }
}
