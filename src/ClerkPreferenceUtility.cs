/// <summary>
/// Holds 21 integer constants valued 1 through 21, one per name, with no gaps or repeats. Being
/// const, their values are compiled into every caller, so renumbering one means rebuilding any code
/// that reads it.
/// </summary>
public class ClerkPreferenceUtility
{
    //共21个
    public const int 伶牙俐齿 = 1;
    public const int 点钞高手 = 2;
    public const int 跑得快 = 3;
    public const int 处女座 = 4;
    public const int 大力士 = 5;
    public const int 巧手 = 6;
    public const int 社交恐惧 = 7;
    public const int 手残患者 = 8;
    public const int 拖延症 = 9;
    public const int 丢三落四 = 10;
    public const int 消瘦 = 11;
    public const int 笨拙 = 12;
    public const int 喜欢收银 = 13;
    public const int 喜欢补货 = 14;
    public const int 喜欢搬运 = 15;
    public const int 喜欢布置 = 16;
    public const int 讨厌收银 = 17;
    public const int 讨厌补货 = 18;
    public const int 讨厌搬运 = 19;
    public const int 讨厌布置 = 20;
    public const int 烟鬼 = 21;
}
