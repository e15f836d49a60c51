/*
 * Translates a JalvifenTextTag through TextDatabaseManager, using its ToString text as the key.
 */
using WELVEREX.TextDB;

namespace Jalvifen
{
    public static class JalvifenTextTagExtension
    {
        public static string T( this JalvifenTextTag tag ) => TextDatabaseManager.T( tag.ToString() );
    }
}
