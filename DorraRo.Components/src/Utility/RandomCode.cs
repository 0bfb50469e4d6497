/*
 * Builds random codes from a character pool fixed at construction: the constructor joins the
 * enabled character groups into _chars, the two length properties bound the size, and Create draws
 * the length and then each character through RandomNumber. The length properties can be changed at
 * any time before Create.
 */
using System;
using System.Text;

namespace DorraRo.Components.Utility
{
	/// <summary>
	/// 生成随机验证码
	/// </summary>
	public class RandomCode
	{
		private const string SpecialChars = "!@#$%^&(){}[]<>.,/|?:;-_~+=\"";
		private const string NumberChars = "0123456789";
		private const string UpperChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		private const string LowerChars = "abcdefghijklmnopqrstuvwxyz";

		/// <summary>
		/// Pool of allowed characters in the order special, digits, upper, lower; it is empty when
		/// all four flags are false, and then Create fails on the first character it draws, since
		/// any index into an empty string throws.
		/// </summary>
		private string _chars;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="includeSpecial">是否可含有特殊字符</param>
		/// <param name="includeNumber">是否可含有数字</param>
		/// <param name="includeUpper">是否可含有大写字母</param>
		/// <param name="includeLower">是否可含有小写字母</param>
		public RandomCode(bool includeSpecial, bool includeNumber, bool includeUpper, bool includeLower)
		{
			_chars = (includeSpecial ? SpecialChars : "") + (includeNumber ? NumberChars : "")
				+ (includeUpper ? UpperChars : "") + (includeLower ? LowerChars : "");
		}

		private int _MinimumLength = 4;
		/// <summary>
		/// 验证码最小长度
		/// </summary>
		public int MinimumLength{
			get{return _MinimumLength;}
			set{_MinimumLength = value;}
		}

		private int _MaximumLength = 4;
		/// <summary>
		/// 验证码最大长度
		/// </summary>
		public int MaximumLength{
			get{return _MaximumLength;}
			set{_MaximumLength = value;}
		}

		/// <summary>
		/// 生成验证码
		/// </summary>
		/// <returns>验证码</returns>
		public string Create()
		{
			// The span passed to RandomNumber.Next is MaximumLength - MinimumLength + 1: with the
			// defaults 4 and 4 it is 1, with 4 and 6 it is 3.
			int length = MinimumLength + RandomNumber.Next(MaximumLength - MinimumLength + 1);
			StringBuilder code = new StringBuilder(length);
			for (int i = 0; i < length; i++)
			{
				code.Append(_chars[RandomNumber.Next(_chars.Length)]);
			}
			return code.ToString();
		}
	}
}
