/// <summary>
/// 定数
/// </summary>
namespace Constant
{
    /// <summary>
    /// UIの色 ("#RRGGBB")
    /// </summary>
    public static class ColorCodeUI
    {
        public const string BUTTON_OFF = "#646464";
        public const string TEXT_CANT_SELECT = "#808080";
        public const string TEXT_NOT_PROVING_TEXT = "#FFFF96";
        public const string TEXT_RED = "#FF5050";
    }

    public static class PlayerValue
    {
        /// <summary>
        /// STAMINA_FEW, at 20, is a fifth of this starting value.
        /// </summary>
        public const int STAMINA_INIT = 100;
        // 疲れてきたと表示する気力
        public const int STAMINA_FEW = 20;
        // 左向きの時の武器の位置
        public const int DIR_LEFT_WEAPON_POS = -8;
    }

    public static class Ranking
    {
        public const int RANKING_MAX = 10;
    }

    /// <summary>
    /// DeclineHelpMode is a percentage, so 20 takes a fifth off: a score of 500 would drop by 100.
    /// </summary>
    public static class Score
    {
        // お助け機能使用時のスコア減少率（％）
        public const int DeclineHelpMode = 20;
    }

    /// <summary>
    /// At 0.02 per frame, the TAP TO START alpha needs 50 frames to cross its whole 0 to 1 range,
    /// five times the 10-frame menu slide.
    /// </summary>
    public static class TitleMenu
    {
        // メニューのスライドにかかるフレーム数
        public const float SlideTime = 10f;
        // TAP TO START の１フレームのアルファ変化量
        public const float TEXT_ALPHA_CHANGE = 0.02f;
    }
}
