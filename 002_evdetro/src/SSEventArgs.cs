using System;

namespace evdetro
{
    /// <summary>
    /// Данные событий GetSpeech, GetShtrih и GetKey платформенной службы ISS.
    /// </summary>
    public class SSEventArgs : EventArgs
    {
    }
}
