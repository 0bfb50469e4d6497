/*
 * Declares how bulletins are listed, and how they are created, updated and removed, with each
 * change taking the acting user.
 */
using GalviVex.Models.Model;
using SiteAPI.Model;
using System.Collections;

namespace GalviVex.Models.Business
{
    public interface IBulletinManager
    {
        IList ListBulletin();

        void CreateBulletin(Bulletin data, User user);

        void UpdateBulletin(Bulletin data, User user);

        void RemoveBulletin(Bulletin data, User user);
    }
}
