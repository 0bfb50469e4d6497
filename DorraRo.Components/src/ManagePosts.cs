/*
 * Passes a moderator's post edit, held in a ManagePostModel, straight to the data provider's
 * ManagePostUpdate, with no caching or checks on the way.
 */
namespace DorraRo.Components {
    /// <summary>
    /// 版主管理帖子的类（BBS_ManagePosts）
    /// </summary>
    public class ManagePosts {
        public ManagePosts() {
        }




        #region [注释]修改帖子信息
        /// <summary>
        /// 修改帖子信息
        /// </summary>
        /// <param name="managepost"></param>
        public static void Update(ManagePostModel managepost) {
            DataProvider.Instance().ManagePostUpdate(managepost);
        }
        #endregion
    }
}
