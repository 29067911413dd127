internal delegate bool _JniMarshal_PPILLI_Z (nint jnienv, nint klass, int p0, nint p1, nint p2, int p3);
internal delegate void _JniMarshal_PPILLL_V (nint jnienv, nint klass, int p0, nint p1, nint p2, nint p3);
internal delegate void _JniMarshal_PPILL_V (nint jnienv, nint klass, int p0, nint p1, nint p2);
internal delegate void _JniMarshal_PPI_V (nint jnienv, nint klass, int p0);
internal delegate void _JniMarshal_PPLI_V (nint jnienv, nint klass, nint p0, int p1);
internal delegate void _JniMarshal_PPLL_V (nint jnienv, nint klass, nint p0, nint p1);
/// <summary>
/// One handle argument and a void return is the shape used by the onError and onPowerStateChanged
/// handlers.
/// </summary>
internal delegate void _JniMarshal_PPL_V (nint jnienv, nint klass, nint p0);
internal delegate bool _JniMarshal_PPL_Z (nint jnienv, nint klass, nint p0);
internal delegate int _JniMarshal_PP_I (nint jnienv, nint klass);
internal delegate long _JniMarshal_PP_J (nint jnienv, nint klass);
internal delegate nint _JniMarshal_PP_L (nint jnienv, nint klass);
/// <summary>
/// Matches no-argument void callbacks such as onSuspend and onWakeup.
/// </summary>
internal delegate void _JniMarshal_PP_V (nint jnienv, nint klass);
internal delegate bool _JniMarshal_PP_Z (nint jnienv, nint klass);
