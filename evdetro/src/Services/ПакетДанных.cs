/*
 * Re-declares the library's ПакетДанных type in this namespace, adding no members.
 */
using KlientDB.API;

namespace evdetro.Services
{
    /// <summary>
    /// The base name is fully qualified because an unqualified ПакетДанных here would resolve to
    /// this class itself.
    /// </summary>
    public class ПакетДанных: KlientDB.API.ПакетДанных
    {
        public ПакетДанных()
        {
        }
    }
}
