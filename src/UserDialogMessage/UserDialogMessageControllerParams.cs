/*
 * Bundles dialog UI parameters with accept and cancel callbacks.
 */
using System;
using UnityEngine;

namespace UserDialogMessage
{
    public class UserDialogMessageControllerParams
    {
        public UserDialogMessageUIParams UIParams;
        public Action OnAccept;
        public Action OnCancel;
    }
}
