/*
 * Keeps one shared IJSRuntime and forwards class add and remove requests by name to two JavaScript
 * functions. Init has to be called before either method.
 */
using Microsoft.JSInterop;

namespace quranRCL.Shared.Managers
{
    public static class UIManager
    {
        /// <summary>
        /// Static, so every caller shares the runtime from the latest Init call.
        /// </summary>
        static IJSRuntime JS = null;

        public static void Init(IJSRuntime _JS)
        {
            JS = _JS;
        }

        public static async Task AddElementStyleByClass(string elementClass, string cssClass)
        {
            await JS.InvokeVoidAsync("addElementStyleByClass", elementClass, cssClass);
        }

        public static async Task RemoveElementStyleByClass(string elementClass, string cssClass)
        {
            await JS.InvokeVoidAsync("removeElementStyleByClass", elementClass, cssClass);
        }
    }
}
