/*
 * Holds fixed display text for twelve badges in two parallel arrays. badgeName[i] and
 * badgeExplanation[i] describe the same badge, so both must keep the same order and length.
 */
namespace XNA_framework
{
    // メッセージ格納配列クラス
    static class MessageArray
    {
        public static string[] badgeName =
        {
            "実績01",
            "実績02",
            "実績03",
            "実績04",
            "実績05",
            "実績06",
            "実績07",
            "実績08",
            "実績09",
            "実績10",
            "実績11",
            "実績12",
        };
        /// <summary>
        /// A \n inside an entry splits the explanation over two lines.
        /// </summary>
        public static string[] badgeExplanation =
        {
            "実績01の説明です。\nここは最大横25文字縦2文字描画できます。",
            "実績02の説明です。",
            "実績03の説明です。",
            "実績04の説明です。",
            "実績05の説明です。",
            "実績06の説明です。",
            "実績07の説明です。",
            "実績08の説明です。",
            "実績09の説明です。",
            "実績10の説明です。",
            "実績11の説明です。",
            "実績12の説明です。",
        };
    }
}
