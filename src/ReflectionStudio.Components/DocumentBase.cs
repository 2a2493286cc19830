/*
 * Base user control whose virtual SetUp receives the shared parameter dictionary and by default
 * does nothing.
 */
namespace ReflectionStudio.Components.UserControls
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public class DocumentBase : UserControl
    {
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
