using System;

namespace evdetro
{
    /// <summary>
    /// Что приносят события ISS (GetSpeech, GetShtrih, GetKey)
    /// </summary>
    public class SSEventArgs : EventArgs
    {
    }
}
