using System;
using System.Text.RegularExpressions;

namespace DorraRo.Components
{
	/// <summary>
	/// 正则表达式替换辅助类
	/// </summary>
	public class RegExp
	{
		/// <summary>
		/// 构造函数
		/// </summary>
		public RegExp()
		{
			_IgnoreCase = false;
			_Global = false;
			_Global = false;
			_IgnoreCase = false;
		}
		/// <summary>
		/// 获取RegexOptions
		/// </summary>
		/// <returns></returns>
		private RegexOptions GetSelectRegOption()
		{
			RegexOptions regOption = RegexOptions.None;
			if (_IgnoreCase == true)
				regOption = RegexOptions.IgnoreCase;
			// Global only adds Multiline, so ^ and $ match at each line break; the static
			// Regex.Replace replaces every match either way.
			if (_Global == true)
				regOption =  RegexOptions.Multiline | regOption;
			return regOption;
		}
		/// <summary>
		/// 替换
		/// </summary>
		/// <param name="Str"></param>
		/// <param name="Reps"></param>
		/// <returns></returns>
		public string Replace(string Str, string Reps)
		{
			RegexOptions regOption = GetSelectRegOption();
			// Options are read on every call, so property changes apply to the next Replace; a
			// null Str, Pattern or Reps throws ArgumentNullException.
			return Regex.Replace(Str, _Pattern,Reps,regOption);
		}
		private  bool _Global;
		/// <summary>
		/// 属性：_Global
		/// </summary>
		public bool Global
		{
			get{return _Global;}
			set{_Global=value;}
		}
		private  bool _IgnoreCase;
		/// <summary>
		/// 属性：_IgnoreCase
		/// </summary>
		public bool IgnoreCase
		{
			get{return _IgnoreCase;}
			set{_IgnoreCase=value;}
		}

		private  string _Pattern;
		/// <summary>
		/// 属性：_Pattern
		/// </summary>
		public string Pattern
		{
			get{return _Pattern;}
			set{_Pattern=value;}
		}
	}
}
