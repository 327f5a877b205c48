/*
 * Moves the CSS classes that mark the selected aya, the selected word and the highlight from one
 * element group to another, through UIManager's JavaScript calls.
 */
namespace quranRCL.Shared.Managers
{
    public static class QuranUIManager
    {
        #region CssClasses
        const string SELECTED_WORD_CLASS = "selectedWord";
        const string SELECTED_AYA_CLASS = "selectedAya";
        const string BLINK_CLASS = "toHighlight";
        #endregion

        
        /// <summary>
        /// Removal runs before adding, so when both arguments name the same group the class ends up
        /// on it; in the other order the removal would strip the class just added.
        /// </summary>
        public static async Task UpdateSelectedAyaUI(string ayaIDClass, string lastAyaIDClass)
        {
            await UIManager.RemoveElementStyleByClass(lastAyaIDClass, SELECTED_AYA_CLASS);
            await UIManager.AddElementStyleByClass(ayaIDClass, SELECTED_AYA_CLASS);
        }

        public static async Task ClearSelectedAyaUI(string ayaIDClass, string cssClass)
        {
            await UIManager.RemoveElementStyleByClass(ayaIDClass, SELECTED_AYA_CLASS);
        }

        /// <summary>
        /// Same remove-then-add order as for ayas, so passing the current word as both arguments
        /// keeps it marked.
        /// </summary>
        public static async Task UpdateSelectedWordUI(string WordIDClass, string lastWordIDClass)
        {
            await UIManager.RemoveElementStyleByClass(lastWordIDClass, SELECTED_WORD_CLASS);
            await UIManager.AddElementStyleByClass(WordIDClass, SELECTED_WORD_CLASS);
        }

        public static async Task ClearSelectedWordUI(string WordIDClass, string cssClass)
        {
            await UIManager.RemoveElementStyleByClass(WordIDClass, SELECTED_WORD_CLASS);
        }

        /// <summary>
        /// Only adds the highlight class; no method in this class removes it.
        /// </summary>
        public static async Task BlinkClass(string ElementClass)
        {
            await UIManager.AddElementStyleByClass(ElementClass, BLINK_CLASS);
        }
    }
}
