using System.Resources;

namespace App
{
    /// <summary>
    /// Looks keys up in the program's texts (Texts.restext) and formats arguments into them.
    /// </summary>
    static internal class Translation
    {
        static readonly ResourceManager texts = new ResourceManager("App.Texts", typeof(Translation).Assembly);

        /// <summary>
        /// The key's text with the arguments formatted in; a key with no text is used as it stands.
        /// </summary>
        static internal string Translate(this string key, params object[] args)
        {
            return string.Format(texts.GetString(key) ?? key, args);
        }

        /// <summary>
        /// The key's text with the number formatted in.
        /// </summary>
        static internal string Translate(this int value, string key)
        {
            return key.Translate(value);
        }
    }
}
