using UnityEngine;
using System.Globalization;
using System.Text.RegularExpressions;

namespace TapOrcUtility
{
	public class Utility
	{

		/// <summary>
		/// 格式化时间数据
		/// </summary>
		/// <param name="f">时间的（以秒为单位）</param>
		/// <param name="haveHour">是否有小时</param>
		/// <returns>时间字符串</returns>
		public static string Float2TimeStr(float f, bool haveHour = false)
		{
			string str = string.Empty;

			//以秒为单位
			if (f < 0)
			{
				f = 0;
			}
			int second = (int)f;

			if (haveHour)
			{
				int hour = second / 3600;
				second %= 3600;
				if (hour < 10)
				{
					// Hours pad to two digits but are not capped, so 100 hours prints "100:".
					str = "0" + hour.ToString() + ":";
				}
				else
				{
					str = hour.ToString() + ":";
				}
			}
			int minute = second / 60;
			second %= 60;
			if (minute < 10)
			{
				str += "0" + minute.ToString() + ":";
			}
			else
			{
				str += minute.ToString() + ":";
			}
			if (second < 10)
			{
				str += "0" + second.ToString();
			}
			else
			{
				str += second.ToString();
			}
			return str;
		}
	}


	/// <summary>
	/// Stores a value as mNumber * 10^mE with mE never negative. Values below 1, and the fractional
	/// part of values below 1000, are not kept exactly.
	/// </summary>
	public class TapOrcNumber
	{

		/// <summary>
		/// Index is mE / 3: 0 is no suffix, 1 is K (10^3), 2 is M and so on, up to 10^92. Exponents
		/// past this table fall back to "x.xxEn".
		/// </summary>
		private static string[] sSuffix = { "","K","M","B","T","aa","bb","cc","dd","ee","ff","gg","hh","ii","jj","kk","ll","mm","nn","oo","pp","qq","rr","ss","tt","uu","vv","ww","xx","yy","zz"};

		/// <summary>
		/// Tolerance used only by == and != on the difference of the two values.
		/// </summary>
		private const double epsilon = 1e-30;
		
		/// <summary>
		/// TapOrc数字
		/// TapOrc数字规则：mNumber * 10 ^ mE
		/// 为了数据规范化，每个非 0 的 mNumber 数值必须大于等于 1.0 且小于 10.0
		/// 当 0 < mNumber < 1.0 的情况下，整个类数据会变得不正确，特别是在多次运除情况下
		/// 建议不能出现 0 < mNumber < 1.0
		/// </summary>
		private double mNumber = 0;
		private int mE = 0;

		/// <summary>
		/// 构造函数
		/// </summary>
		public TapOrcNumber()
		{
			mNumber = 0;
			mE = 0;
			Check();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="number">double型整数</param>
		public TapOrcNumber(double number)
		{
			mNumber = number;
			mE = 0;
			Check();
		}


		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="number">long型整数</param>
		public TapOrcNumber(long number)
		{
			mNumber = number;
			mE = 0;
			Check();
		}


		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="number">任意数值</param>
		/// <param name="e">位数</param>
		public TapOrcNumber(double number, int e)
		{
			mNumber = number;
			mE = e;
			Check();
		}

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="number">数字字符串</param>
		public TapOrcNumber(string number)
		{
			// Only plain digit strings are parsed, so "12345" gives 1.2345 with mE 4. Any other
			// string, including a leading sign, leaves the value 0.
			if(Regex.IsMatch(number, @"^\d+$"))
			{
				mE = number.Length - 1;
				number = number.Insert(1, ".");
				mNumber = double.Parse(number, CultureInfo.InvariantCulture);
			}
			else
			{
			}


			Check();
		}

		/// <summary>
		/// 转换为浮点数
		/// </summary>
		/// <returns></returns>
		public float ToFloat()
		{
			return (float)(mNumber * System.Math.Pow(10.0f, mE));
		}

		/// <summary>
		/// 检查数值并调整
		/// </summary>
		private void Check()
		{
			// Normalizes mNumber into [1, 10) by moving whole powers of ten into mE. Example: 2500
			// becomes 2.5 with mE 3.
			if(mNumber == 0)
			{
				mE = 0;
			}
			else
			{
				int e = 0;

				try{
	                //Convert.ToInt32 使用的是银行家舍入法进行舍入
					e = System.Convert.ToInt32(System.Math.Floor(System.Math.Log10(System.Math.Abs(mNumber))));
				}
				catch (System.Exception e2)
				{
					UnityEngine.Debug.LogError(e2.ToString());
				}

				// mE is shifted by the magnitude found above, so input like (25, 2) becomes 2.5
				// with mE 3.
				mE += e;

				mNumber = mNumber / System.Math.Pow(10.0f, e);
			}
			// Anything that normalizes below 1 (mE < 0) is forced to 0, so 0.5 and 1/3 both become
			// 0.
			if (mE < 0)
			{
				mE = 0;
				mNumber = 0;
			}
		}

		/// <summary>
		/// 重载ToString
		/// </summary>
		public override string ToString()
		{
			return DisplayString();
		}	

		/// <summary>
		/// 转换为存储字符串
		/// </summary>
		/// <returns></returns>
		public string ToSaveString()
		{
			// Writes out one digit per power of ten, e.g. 2.5 with mE 3 gives "2500"; digits past mE
			// are dropped. The sign is dropped. The value is taken as a decimal of 15 significant
			// digits, so 1.2 with mE 1 gives "12".
			string s = string.Empty;

			int e = mE;
			decimal mantissa = (decimal)System.Math.Abs(mNumber);
			while(e >= 0)
			{
				int digit = (int)(System.Math.Floor(mantissa));
				mantissa -= digit;
				mantissa *= 10;
				s += digit.ToString();
				e--;
			}
			return s;
		}

		/// <summary>
		/// 展示逻辑
		/// </summary>
		/// <returns></returns>
		string DisplayString()
		{
			if(mE < 0)
			{
				return "TapOrcNumber Error!";
			}

			if (mE / 3 < sSuffix.Length)
			{
				string formatString = "0.00";
				// Values under 1000 print as whole numbers. From K upward they print two decimals,
				// e.g. 1.5 with mE 4 gives "15.00K".
				if(mE < 3)
				{
					formatString = "0";
				}
				return (mNumber * Mathf.Pow (10.0f, mE % 3)).ToString (formatString) + sSuffix[mE / 3];
			}
			return mNumber.ToString("0.00") + "E" + mE.ToString();

		}

		#region override Operator

		/// <summary>
		/// 加法
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static TapOrcNumber operator +(TapOrcNumber left, TapOrcNumber right)
		{
			if (left.mE >= right.mE)
			{
				// The smaller operand is scaled down to the larger exponent before adding. Once
				// the exponents differ by about 16 or more, the smaller one no longer changes the
				// sum.
				return new TapOrcNumber(left.mNumber + right.mNumber / Mathf.Pow(10.0f, left.mE - right.mE), left.mE);
			}
			return right + left;
		}

		/// <summary>
		/// 减法
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static TapOrcNumber operator -(TapOrcNumber left, TapOrcNumber right)
		{
			// Subtraction is addition of the negated right operand. A negative result has mE
			// forced to 0, but it keeps its sign in mNumber.
			return left + new TapOrcNumber(-right.mNumber, right.mE);
		}

		/// <summary>
		/// 乘法
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static TapOrcNumber operator *(TapOrcNumber left, TapOrcNumber right)
		{
			return new TapOrcNumber(left.mNumber * right.mNumber, left.mE + right.mE);
		}

		/// <summary>
		/// 除法
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static TapOrcNumber operator /(TapOrcNumber left, TapOrcNumber right)
		{
			return new TapOrcNumber(left.mNumber / right.mNumber, left.mE - right.mE);
		}

		/// <summary>
		/// 小于
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator <(TapOrcNumber left, TapOrcNumber right)
		{
			// All comparisons subtract and test the sign of the normalized mantissa of the
			// difference.
			TapOrcNumber result = left - right;
			return result.mNumber < 0;
		}

		/// <summary>
		/// 小于等于
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator <=(TapOrcNumber left, TapOrcNumber right)
		{
			TapOrcNumber result = left - right;
			return result.mNumber <= 0;
		}

		/// <summary>
		/// 大于
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator >(TapOrcNumber left, TapOrcNumber right)
		{
			TapOrcNumber result = left - right;
			return result.mNumber > 0;
		}

		/// <summary>
		/// 大于等于
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator >=(TapOrcNumber left, TapOrcNumber right)
		{
			TapOrcNumber result = left - right;
			return result.mNumber >= 0;
		}

		/// <summary>
		/// 等于
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator ==(TapOrcNumber left, TapOrcNumber right)
		{
			TapOrcNumber result = left - right;
			// Two values count as equal when their normalized difference is zero; the epsilon only
			// matters for tiny floating-point residue.
			return System.Math.Abs(result.mNumber) <= epsilon;
		}

		/// <summary>
		/// 不等
		/// </summary>
		/// <param name="left"></param>
		/// <param name="right"></param>
		/// <returns></returns>
		public static bool operator !=(TapOrcNumber left, TapOrcNumber right)
		{
			TapOrcNumber result = left - right;
			return System.Math.Abs(result.mNumber) > epsilon;
		}

		/// <summary>
		/// 隐式转换
		/// </summary>
		/// <param name="n">int类型</param>
		/// <returns></returns>
		public static implicit operator TapOrcNumber(int n)
		{
			return new TapOrcNumber(n);
		}


		/// <summary>
		/// 隐式转换
		/// </summary>
		/// <returns>The implicit operator.</returns>
		/// <param name="n">long类型</param>
		public static implicit operator TapOrcNumber(long n)
		{
			return new TapOrcNumber(n);
		}
		#endregion override Operator


		//////计算i^n的函数要对n分类讨论
		//////n小于0时返回0
		//////n为偶数时，i^n=(i^(n/2))*(i^(n/2))，递归处理
		//////n为奇数时，i^n=(i^(n/2))*(i^(n/2))*i，递归处理
		//////最终结局均为n为0的情况
		public static TapOrcNumber TapOrcPow(TapOrcNumber i,int n)
		{
			//n小于0时，返回0
			if(n<0)
			{
				return new TapOrcNumber(0);
			}
			//n等于0时，根据运算规则，结果为1，递归结束
			if(n==0)
			{
				return new TapOrcNumber(1);
			}
			TapOrcNumber[] TapOrcNumber_return = new TapOrcNumber[1] { new TapOrcNumber(1, 0) };
			//奇偶性判断，对于偶数的情况
			if(n%2==0)
			{
				//先求i^(n/2)，再平方
				TapOrcNumber_return[0]=TapOrcPow(i,n/2);
				// Squaring adds exponents, so repeated squaring grows mE quickly without
				// overflowing the double.
				TapOrcNumber_return[0]*=TapOrcNumber_return[0];
				//返回结果
				return TapOrcNumber_return[0];
			}
			//当n为奇数时
			else
			{
				//先求i^(n/2)
				TapOrcNumber_return[0]=TapOrcPow(i,n/2);
				//平方后再乘以i
				TapOrcNumber_return[0]*=(TapOrcNumber_return[0]*i);
				//返回结果
				return TapOrcNumber_return[0];
			}
		}

		/// <summary>
		/// Computes a^(b/c) as a^(b div c) times a^((b mod c)/c). Example: (10, 7, 2) gives 10^3 *
		/// 10^0.5, about 3162. c must not be 0.
		/// </summary>
		public static TapOrcNumber TapOrcPow(int a, int b, int c)
		{
			int d = b / c;
			int e = b % c;
			TapOrcNumber an = TapOrcPow(new TapOrcNumber(a), d);
			TapOrcNumber re = new TapOrcNumber(System.Math.Pow(a, (double)e / c));
			return an * re;
		}

	}



}
