/*
 * Five message box button layouts, from OK at 0 to NO_BUTTONS at 4.
 */
using UnityEngine;

public enum MessageBoxType { OK, ACCEPT, OK_CANCEL, ACCEPT_CANCEL, NO_BUTTONS}
