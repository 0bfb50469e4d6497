using System;
using System.Collections;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace DorraRo.Components
{
	/// <summary>
	/// 附件的相关信息
	/// </summary>
	public class Attachments
	{
		/// <summary>
		/// 初始化
		/// </summary>
		public Attachments()
		{ }

		/// <summary>
		/// 返回相对应的附件
		/// </summary>
		/// <param name="FileID">文件的ID</param>
		/// <returns>返回附件</returns>
		public static Attachment GetAttachment(int FileID)
		{
			return DataProvider.Instance().GetAttachment(FileID);
		}

		/// <summary>
		/// 返回特定的版块列表
		/// </summary>
		/// <param name="BoardID">版块ID</param>
		/// <param name="PageIndex">当前页数</param>
		/// <param name="PageSize">每页显示多少条记录</param>
		/// <param name="TotalRecords">返回总共多少条记录</param>
		/// <param name="GAA">GetAttachmentAction</param>
		public static ArrayList GetAttachmentsForBoardID(int BoardID, int PageIndex, int PageSize, out int TotalRecords, GetAttachmentAction GAA)
		{
			return GetAttachmentsProvider(0, PageIndex, PageSize, out TotalRecords, GAA);
		}

		/// <summary>
		/// 返回所有附件
		/// </summary>
		/// <param name="PageIndex">当前页数</param>
		/// <param name="PageSize">每页显示多少条记录</param>
		/// <param name="TotalRecords">返回总共多少条记录</param>
		/// <param name="GAction">GetAttachmentAction</param>
		public static ArrayList GetAttachments(int PageIndex, int PageSize, out int TotalRecords, GetAttachmentAction GAction)
		{
			// Passes 0 as the user ID, so the action alone decides which attachments come back.
			return GetAttachmentsProvider(0, PageIndex, PageSize, out TotalRecords, GAction);  
		}

		/// <summary>
		/// 获取当前用户的附件
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="PageIndex">当前页数</param>
		/// <param name="PageSize">每页显示多少条记录</param>
		/// <param name="TotalRecords">返回总共多少条记录</param>
		public static ArrayList GetAttachmentsForUser(int UserID, int PageIndex, int PageSize, out int TotalRecords)
		{
			// The user lookup is selected by passing GetAttachmentAction.UserID together with the
			// ID.
			return GetAttachmentsProvider(UserID, PageIndex, PageSize, out TotalRecords, GetAttachmentAction.UserID);
		}

		/// <summary>
		/// 获取附件的数据
		/// </summary>
		/// <param name="UserID">用户ID</param>
		/// <param name="PageIndex">当前页数</param>
		/// <param name="PageSize">每页显示多少条记录</param>
		/// <param name="TotalRecords">返回总共多少条记录</param>
		/// <param name="GAction">GetAttachmentAction</param>
		private static ArrayList GetAttachmentsProvider(int UserID, int PageIndex, int PageSize, out int TotalRecords, GetAttachmentAction GAction)
		{
			// All paged reads go through this one provider call. TotalRecords is set by the
			// provider, not counted here.
			return DataProvider.Instance().GetAttachments(UserID, PageIndex, PageSize, out TotalRecords, GAction);
		}

		/// <summary>
		/// 删除所有的附件
		/// </summary>
		public static int DeleteAllAttachment()
		{
			// Passes the provider's return value through unchanged.
			return DataProvider.Instance().DeleteAllAttachment();
		}

		/// <summary>
		/// 创建附件
		/// </summary>
		/// <param name="attachment">附件构造函数</param>
		public static int CreateAttachment(Attachment attachment)
		{			
			// Only create returns the provider's result. Update and delete discard it.
			return CreateUpdateDeleteAttachment(attachment, DataAction.Create);
		}

		/// <summary>
		/// 更新附件
		/// </summary>
		/// <param name="attachment">附件构造函数</param>
		public static void UpdateAttachment(Attachment attachment)
		{
			CreateUpdateDeleteAttachment(attachment, DataAction.Update);
		}

		/// <summary>
		/// 删除附件
		/// </summary>
		/// <param name="attachment">附件构造函数</param>
		public static void DeleteAttachment(Attachment attachment)
		{
			CreateUpdateDeleteAttachment(attachment, DataAction.Delete);
		}

		/// <summary>
		/// 创建、更新、删除附件
		/// </summary>
		/// <param name="attachment">附件构造函数</param>
		/// <param name="Action">提交的方式创建、更新、删除</param>
		private static int CreateUpdateDeleteAttachment(Attachment attachment, DataAction Action)
		{
			// Attachments are not cached in this class, so nothing needs clearing after a change.
			return DataProvider.Instance().CreateUpdateDeleteAttachment(attachment, Action);
		}
	}
}
