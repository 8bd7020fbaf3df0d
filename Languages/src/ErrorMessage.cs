/*
 * Exposes localized reader error texts as read-only properties. Each getter calls
 * MultiLanguage.GetText with a fixed key on every read, and the class keeps no fields, so nothing
 * is cached here and each access does a fresh lookup.
 */
namespace Languages
{
    /// <summary>
    /// Reader error texts, read from the language files' BACKCLASS keys ERROR1..ERROR25.
    /// </summary>
    public class ErrorMessage
    {
        /// <summary>
        /// Each property name carries the same digits as its key, so ErrorN always reads key
        /// ERRORN.
        /// </summary>
        public string Error1 { get { return MultiLanguage.GetText("ERROR1"); } }
        public string Error2 { get { return MultiLanguage.GetText("ERROR2"); } }
        public string Error3 { get { return MultiLanguage.GetText("ERROR3"); } }
        /// <summary>
        /// The numbering jumps from Error4 to Error8: there are no Error5, Error6 or Error7
        /// properties, so code that expects them will not compile.
        /// </summary>
        public string Error4 { get { return MultiLanguage.GetText("ERROR4"); } }
        public string Error8 { get { return MultiLanguage.GetText("ERROR8"); } }
        public string Error9 { get { return MultiLanguage.GetText("ERROR9"); } }
        public string Error10 { get { return MultiLanguage.GetText("ERROR10"); } }
        public string Error11 { get { return MultiLanguage.GetText("ERROR11"); } }
        public string Error12 { get { return MultiLanguage.GetText("ERROR12"); } }
        public string Error13 { get { return MultiLanguage.GetText("ERROR13"); } }
        public string Error14 { get { return MultiLanguage.GetText("ERROR14"); } }
        public string Error15 { get { return MultiLanguage.GetText("ERROR15"); } }
        public string Error16 { get { return MultiLanguage.GetText("ERROR16"); } }
        public string Error17 { get { return MultiLanguage.GetText("ERROR17"); } }
        public string Error18 { get { return MultiLanguage.GetText("ERROR18"); } }
        public string Error19 { get { return MultiLanguage.GetText("ERROR19"); } }
        public string Error20 { get { return MultiLanguage.GetText("ERROR20"); } }
        public string Error21 { get { return MultiLanguage.GetText("ERROR21"); } }
        public string Error22 { get { return MultiLanguage.GetText("ERROR22"); } }
        public string Error23 { get { return MultiLanguage.GetText("ERROR23"); } }
        public string Error24 { get { return MultiLanguage.GetText("ERROR24"); } }
        /// <summary>
        /// A new message needs both a property here with its key and a matching key in the language
        /// files that GetText reads.
        /// </summary>
        public string Error25 { get { return MultiLanguage.GetText("ERROR25"); } }
    }
}
