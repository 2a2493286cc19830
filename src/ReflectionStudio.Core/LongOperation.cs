/*
 * Shows a busy state for the life of a using block. The constructor saves the cursor and window
 * title, then sets the wait cursor and the message as the title. Dispose puts both saved values
 * back.
 */
namespace ReflectionStudio.Core.Helpers
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    public class LongOperation : IDisposable
    {
        private Cursor m_Cursor;
        private Window m_Window;
        private string m_Title;

        public LongOperation(DependencyObject document, string strMessage)
        {
            this.m_Cursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            this.m_Window = Window.GetWindow(document);
            // GetWindow returns null when the element is not in a window, and then only the cursor
            // changes.
            if (this.m_Window != null)
            {
                this.m_Title = this.m_Window.Title;
                this.m_Window.Title = strMessage;
            }
        }

        public void Dispose()
        {
            Mouse.OverrideCursor = this.m_Cursor;
            if (this.m_Window != null)
            {
                this.m_Window.Title = this.m_Title;
            }
        }
    }
}
