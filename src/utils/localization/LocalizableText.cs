/*
 * Text shown to players, named by the id of its localized string.
 */
namespace Soldedex.utils.localization {
    public class LocalizableText {
        public readonly string ID;

        public LocalizableText(string id) {
            ID = id;
        }

        public override string ToString() {
            return ID;
        }
    }

    /// <summary>
    /// A prompt's text.
    /// </summary>
    public class LocalizableTextVariables : LocalizableText {
        public LocalizableTextVariables(string id) : base(id) { }
    }
}
