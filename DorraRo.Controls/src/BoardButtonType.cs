namespace DorraRo.Controls
{
	/// <summary>
	/// Describes the buttons on the board layout.
	/// </summary>
	public enum BoardButtonType
	{
		/// <summary>
		/// 新帖子按扭
		/// </summary>
		NewTopic = 0 ,
		/// <summary>
		/// 回复按扭
		/// </summary>
		Reply = 1 ,
		/// <summary>
		/// 发起投票按扭
		/// </summary>
		Poll = 2 ,
		/// <summary>
		/// 编辑按扭
		/// </summary>
		Edit = 3 ,
		/// <summary>
		/// 引用按扭
		/// </summary>
		Quote = 4 ,
	}
}
