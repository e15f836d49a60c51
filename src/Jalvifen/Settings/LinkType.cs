/*
 * Serializable kinds of outside link: websites, social pages, and store or review pages.
 */
using System;

namespace Jalvifen.Settings
{
    [Serializable]
    public enum LinkType
    {
        ProductWebsite,
        CompanyWebsite,
        Twitter,
        Facebook,
        TheMinims_iOSAppStore,
        JalvifenWriteReview,
        TheMinims_Steam,
        jalvifen_Steam,
    }
}
