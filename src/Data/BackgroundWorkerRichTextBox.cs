using System;
using System.Windows.Forms;
using System.Threading;
using Microsoft.Win32;
using System.ComponentModel;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// RichTextBox whose handle is created with no AsyncOperationManager synchronization context in
    /// place.
    /// </summary>
    public class BackgroundWorkerRichTextBox : RichTextBox
    {
        protected override void OnHandleCreated(EventArgs e)
        {
            //clear the created SynchronizationContext at the very start of custom RichTextBox OnHandleCreated method, 
            //create & innitialize handle and throw event and restore the synchronization context
            SynchronizationContext context = AsyncOperationManager.SynchronizationContext;
            // The context is cleared only around base.OnHandleCreated and restored straight after,
            // so later code on this thread keeps its original context.
            AsyncOperationManager.SynchronizationContext = null;
            SynchronizationContext test = AsyncOperationManager.SynchronizationContext;
            base.OnHandleCreated(e);
            AsyncOperationManager.SynchronizationContext = context;
            //kill event
            try
            {
                // Detaches an instance method named UserPreferenceChangedHandler from the static
                // SystemEvents.UserPreferenceChanged. If it cannot be bound, the exception is
                // swallowed and handle creation still completes.
                SystemEvents.UserPreferenceChanged -= (UserPreferenceChangedEventHandler)Delegate.CreateDelegate(
                    typeof(UserPreferenceChangedEventHandler), this, "UserPreferenceChangedHandler");
            }
            catch (Exception)
            {
            }
        }
    }
}
