using Debug = UnityEngine.Debug;
using UnityEngine;

namespace NatShareU
{
    #region --Delegates--
    // Callback for sharing a medium
    public delegate void ShareCallback ();
    #endregion
}
