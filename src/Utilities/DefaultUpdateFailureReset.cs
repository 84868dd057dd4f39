/*
 * Saves the session's default update failure action when constructed and puts it back on Dispose,
 * so any change made inside a using block is undone.
 */
using NXOpen;
using static NXOpen.Update;
using System;

namespace TalvaZa.Utilities
{
    public class DefaultUpdateFailureReset : IDisposable
    {
        readonly FailureOption _failureOption;
        public DefaultUpdateFailureReset()
        {
            _failureOption = Session.GetSession().UpdateManager.GetDefaultUpdateFailureAction();
        }
        public void Dispose()
        {
            Session.GetSession().UpdateManager.SetDefaultUpdateFailureAction(_failureOption);
        }
    }
}
