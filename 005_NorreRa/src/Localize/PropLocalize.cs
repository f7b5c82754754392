/*
 * Hands out one shared LiteralLocalizer and one shared MsgLocalizer through static getters. Each
 * getter builds its object on the first read, keeps it in a static field and returns that same
 * object on every later read. All callers therefore share the state of a single localizer of each
 * kind.
 */
namespace NorreRa.Localize
{
    /// <summary>
    /// Localizeプロパティ関連クラス
    /// </summary>
    public class PropLocalize
    {
        /// <summary>LiteralLocalizer</summary>
        private static LiteralLocalizer literalLocalizer = null;
        /// <summary>MsgLocalizer</summary>
        private static MsgLocalizer msgLocalizer = null;

        /// <summary>
        /// LiteralLocalizerを返す
        /// </summary>
        public static LiteralLocalizer propLiteral
        {
            get
            {
                if (literalLocalizer == null)
                {
                    literalLocalizer = new LiteralLocalizer();
                }
                return literalLocalizer;
            }
        }

        /// <summary>
        /// MsgLocalizerを返す
        /// </summary>
        public static MsgLocalizer propMessage
        {
            get
            {
                if (msgLocalizer == null)
                {
                    msgLocalizer = new MsgLocalizer();
                }
                return (msgLocalizer);
            }
        }
    }
}
