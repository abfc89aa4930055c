using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace DataReports.Barcodes
{
	internal class Code128Graphics : BarcodeGraphics
	{
		internal static char[] CharSetA;
		private static string validCharSet_pm;
		private static char[] CharSetB_pm;
		private static char[] onlyA_pm;
		private static char[] onlyB_pm;
		
		private int[] _codeData_pm;

		private const int CodeA_pm = 0;
		private const int CodeB_pm = 1;
		private const int CodeC_pm = 2;
        

		#region Constructor

		internal Code128Graphics(){}

		static Code128Graphics()
		{
			validCharSet_pm = charsetAll;
			CharSetA = GetCharSetA_pm();
			CharSetB_pm = GetCharSetB_pm();
			onlyA_pm = GetOnlyA_pm();
			onlyB_pm = GetOnlyB_pm();
		}

		#endregion Constructor

		#region Initialize

		/// <summary>
		/// Code set A: values 0 to 63 are space to '_', values 64 to 95 the control characters
		/// NUL to US, so '\t' (9) is 73, '\n' 74 and '\r' 77.
		/// </summary>
		private static char[] GetCharSetA_pm()
		{
			string digit_pm = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_";
			return (digit_pm + new string(GetOnlyA_pm())).ToCharArray();
		}

		private static char[] GetOnlyA_pm()
		{
			char[] char_pm = new char[32];
			for(int i = 0; i < char_pm.Length; i ++)
			{
				char_pm[i] = (char)i;
			}
			return char_pm;
		}

		private static char[] GetCharSetB_pm()
		{
			int index_pm = 0; 
			
			string digitAndAlpha_pm = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
			string ext_pm = "\x7f" + "\xF5\xF6\xF7\xF8\xF9\xFA\xFB\xFC\xFD\xFE\xFF";
			int totalSize_pm = digitAndAlpha_pm.Length + ext_pm.Length;

			char[] char_pm = new char[totalSize_pm];
            
			BuildCharList_pm(ref char_pm, ref index_pm, digitAndAlpha_pm);
			BuildCharList_pm(ref char_pm, ref index_pm, ext_pm);

			return char_pm;
		}

		private static char[] GetOnlyB_pm()
		{
			int index_pm = 0;
			
			string ext_pm = "`abcdefghijklmnopqrstuvwxyz{|}~"+ "\x7F";
			int totalSize_pm = ext_pm.Length;

			char[] char_pm = new char[totalSize_pm];

			BuildCharList_pm(ref char_pm, ref index_pm, ext_pm);
			return char_pm;
		}

		private static void BuildCharList_pm(ref char[] list_pm, ref int index_pm, string data_pm)
		{
			char ch_pm;
			for(int i = 0; i < data_pm.Length; i ++)
			{
				ch_pm = data_pm[i];
				list_pm[index_pm] = ch_pm;
				index_pm ++;
			}
		}
		#endregion Initialize

		#region Abstract Property Implementation

		internal override BarCodeType BarcodeType
		{
			get
			{
				return BarCodeType.Code128;
			}
		}

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool EnableCheckSum
		{
			get{return true;}
			set{}
		}

		[Browsable(false),EditorBrowsable(EditorBrowsableState.Never)]
		internal override bool CodeTextAsSymbol
		{
			get{return false;}
			set{}
		}

		#endregion Abstract Property Implementation

		#region abstract Method Implementation

		internal override void ConvertUnits(float xfactor_pm, float yfactor_pm,
			float DpiX_pm, float DpiY_pm)
		{
			//Nothing to do;
		}

		internal override string GetValidCharSet()
		{
			return validCharSet_pm;
		}

		internal override float MeasureWidth(bool processData_pm)
		{
			float ret_pm =0;
			
			if(processData_pm)
			{
				IntializeData();
			}

			int count_pm = _codeData_pm.Length;
			for(int i = 0; i < count_pm; i ++)
			{
				ret_pm +=  GetCodeWidth_pm(_codeData_pm[i]);
			}

			ret_pm *= _moduleInPixel;
			ret_pm += _leftMarginInPixel + _rightMarginInPixel; 
			return ret_pm;
		}

		private int GetPatternWidth_pm(char c)
		{
			return _moduleInPixel * (c - '0');
		}

		private static int GetCodeWidth_pm(int patternIndex_pm)
		{
			switch(patternIndex_pm)
			{
				case 0: return 11;
				case 1: return 11;
				case 2: return 11;
				case 3: return 11;
				case 4: return 11;
				case 5: return 11;
				case 6: return 11;
				case 7: return 11;
				case 8: return 11;
				case 9: return 11;
				case 10: return 11;
				case 11: return 11;
				case 12: return 11;
				case 13: return 11;
				case 14: return 11;
				case 15: return 11;
				case 16: return 11;
				case 17: return 11;
				case 18: return 11;
				case 19: return 11;
				case 20: return 11;
				case 21: return 11;
				case 22: return 11;
				case 23: return 11;
				case 24: return 11;
				case 25: return 11;
				case 26: return 11;
				case 27: return 11;
				case 28: return 11;
				case 29: return 11;
				case 30: return 11;
				case 31: return 11;
				case 32: return 11;
				case 33: return 11;
				case 34: return 11;
				case 35: return 11;
				case 36: return 11;
				case 37: return 11;
				case 38: return 11;
				case 39: return 11;
				case 40: return 11;
				case 41: return 11;
				case 42: return 11;
				case 43: return 11;
				case 44: return 11;
				case 45: return 11;
				case 46: return 11;
				case 47: return 11;
				case 48: return 11;
				case 49: return 11;
				case 50: return 11;
				case 51: return 11;
				case 52: return 11;
				case 53: return 11;
				case 54: return 11;
				case 55: return 11;
				case 56: return 11;
				case 57: return 11;
				case 58: return 11;
				case 59: return 11;
				case 60: return 11;
				case 61: return 11;
				case 62: return 11;
				case 63: return 11;
				case 64: return 11;
				case 65: return 11;
				case 66: return 11;
				case 67: return 11;
				case 68: return 11;
				case 69: return 11;
				case 70: return 11;
				case 71: return 11;
				case 72: return 11;
				case 73: return 11;
				case 74: return 11;
				case 75: return 11;
				case 76: return 11;
				case 77: return 11;
				case 78: return 11;
				case 79: return 11;
				case 80: return 11;
				case 81: return 11;
				case 82: return 11;
				case 83: return 11;
				case 84: return 11;
				case 85: return 11;
				case 86: return 11;
				case 87: return 11;
				case 88: return 11;
				case 89: return 11;
				case 90: return 11;
				case 91: return 11;
				case 92: return 11;
				case 93: return 11;
				case 94: return 11;
				case 95: return 11;
				case 96: return 11;
				case 97: return 11;
				case 98: return 11;
				case 99: return 11;
				case 100: return 11;
				case 101: return 11;
				case 102: return 11;
				case 103: return 11;
				case 104: return 11;
				case 105: return 11;
				case 106: return 13; //Stop
				default: return 0;
			}
		}

		static string GetPattern_pm(int index_pm)
		{
			switch(index_pm)
			{
				case 0: return "212222";
				case 1: return "222122";
				case 2: return "222221";
				case 3: return "121223";
				case 4: return "121322";
				case 5: return "131222";
				case 6: return "122213";
				case 7: return "122312";
				case 8: return "132212";
				case 9: return "221213";
				case 10: return "221312";
				case 11: return "231212";
				case 12: return "112232";
				case 13: return "122132";
				case 14: return "122231";
				case 15: return "113222";
				case 16: return "123122";
				case 17: return "123221";
				case 18: return "223211";
				case 19: return "221132";
				case 20: return "221231";
				case 21: return "213212";
				case 22: return "223112";
				case 23: return "312131";
				case 24: return "311222";
				case 25: return "321122";
				case 26: return "321221";
				case 27: return "312212";
				case 28: return "322112";
				case 29: return "322211";
				case 30: return "212123";
				case 31: return "212321";
				case 32: return "232121";
				case 33: return "111323";
				case 34: return "131123";
				case 35: return "131321";
				case 36: return "112313";
				case 37: return "132113";
				case 38: return "132311";
				case 39: return "211313";
				case 40: return "231113";
				case 41: return "231311";
				case 42: return "112133";
				case 43: return "112331";
				case 44: return "132131";
				case 45: return "113123";
				case 46: return "113321";
				case 47: return "133121";
				case 48: return "313121";
				case 49: return "211331";
				case 50: return "231131";
				case 51: return "213113";
				case 52: return "213311";
				case 53: return "213131";
				case 54: return "311123";
				case 55: return "311321";
				case 56: return "331121";
				case 57: return "312113";
				case 58: return "312311";
				case 59: return "332111";
				case 60: return "314111";
				case 61: return "221411";
				case 62: return "431111";
				case 63: return "111224";
				case 64: return "111422";
				case 65: return "121124";
				case 66: return "121421";
				case 67: return "141122";
				case 68: return "141221";
				case 69: return "112214";
				case 70: return "112412";
				case 71: return "122114";
				case 72: return "122411";
				case 73: return "142112";
				case 74: return "142211";
				case 75: return "241211";
				case 76: return "221114";
				case 77: return "413111";
				case 78: return "241112";
				case 79: return "134111";
				case 80: return "111242";
				case 81: return "121142";
				case 82: return "121241";
				case 83: return "114212";
				case 84: return "124112";
				case 85: return "124211";
				case 86: return "411212";
				case 87: return "421112";
				case 88: return "421211";
				case 89: return "212141";
				case 90: return "214121";
				case 91: return "412121";
				case 92: return "111143";
				case 93: return "111341";
				case 94: return "131141";
				case 95: return "114113";
				case 96: return "114311";
				case 97: return "411113";
				case 98: return "411311";
				case 99: return "113141";
				case 100: return "114131";
				case 101: return "311141";
				case 102: return "411131";
				case 103: return "211412";
				case 104: return "211214";
				case 105: return "211232";
				case 106: return "2331112";
				default: return "";
			}
		}

		private bool IsDigit_pm(char c_pm)
		{
			return c_pm >= '0' && c_pm <= '9';
		}

		private bool IsOnlyA_pm(char c_pm)
		{
			for(int i = 0; i < onlyA_pm.Length; i ++)
			{
				if(onlyA_pm[i] == c_pm)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsOnlyB_pm(char c_pm)
		{
			for(int i = 0; i < onlyB_pm.Length; i ++)
			{
				if(onlyB_pm[i] == c_pm)
				{
					return true;
				}
			}
			return false;
		}

		internal override void IntializeData()
		{
			char ch_pm;
			int CodeAContinueCount_pm = 0;
			int CodeBContinueCount_pm = 0;
			int DigitCount_pm = 0;

			int CurrentCodeSet_pm = -1; //-1:undefined, 0 - CodeA, 1 - CodeB, 2 - CodeC
			int dataBlockStart_pm = 0;

			int totalCount_pm = 0;
			ArrayList patterns_pm = new ArrayList(2 * _codeText.Length);

			int textLength_pm = _codeText.Length;
			for(int i = 0; i < textLength_pm; i ++)
			{
				ch_pm = this._codeText[i];

				if(IsDigit_pm(ch_pm))
				{
					DigitCount_pm ++;
					if(CodeAContinueCount_pm > 0) //Digit start
					{
						//CodeA Buffered chars;
						if(CurrentCodeSet_pm == -1)
						{
							patterns_pm.Add(103); //START CODE A
							CurrentCodeSet_pm = CodeA_pm;
						}
						else if(CurrentCodeSet_pm != CodeA_pm)
						{
							if(CurrentCodeSet_pm == CodeB_pm && CodeAContinueCount_pm == 1)
							{
								patterns_pm.Add(98); //,SHIFT
							}
							else
							{
								patterns_pm.Add(101);//,CODE A
								CurrentCodeSet_pm = CodeA_pm;
							}

						}

						for(int j = dataBlockStart_pm; j < i; j ++)
						{
							patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], true));
						}

						dataBlockStart_pm = i;
						CodeAContinueCount_pm = 0;

					}
					else if(CodeBContinueCount_pm >0) //Digit start
					{
						if(CurrentCodeSet_pm == -1)
						{
							patterns_pm.Add(104);//, START CODE B
							CurrentCodeSet_pm = CodeB_pm;
						}
						else if (CurrentCodeSet_pm != CodeB_pm)
						{
							if(CurrentCodeSet_pm == CodeA_pm && CodeBContinueCount_pm == 1)
							{
								patterns_pm.Add(98);//, SHIFT
							}
							else
							{
								patterns_pm.Add(100); //, CODE B
								CurrentCodeSet_pm = CodeB_pm;
							}
						}

						for(int j = dataBlockStart_pm; j < i; j ++)
						{
							patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], false));
						}

						dataBlockStart_pm = i;
						CodeBContinueCount_pm = 0;
					}

				}
				else if (IsOnlyA_pm(ch_pm)) //Only Legal in CodeA, treat as CodeA.
				{
					CodeAContinueCount_pm ++;
					if(CodeBContinueCount_pm > 0)
					{
						if(CurrentCodeSet_pm == -1)
						{
							patterns_pm.Add(104); //START B
							CurrentCodeSet_pm = CodeB_pm;
						}
						else if(CurrentCodeSet_pm != CodeB_pm)
						{

							if(CurrentCodeSet_pm == CodeA_pm && CodeBContinueCount_pm == 1)
							{
								patterns_pm.Add(98); //SHIFT
							}
							else
							{
								patterns_pm.Add(100); //CODE B
								CurrentCodeSet_pm = CodeB_pm;
							}
						}
						for(int j = dataBlockStart_pm; j < i; j ++)
						{
							patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], false));
						}

						dataBlockStart_pm = i;
						CodeBContinueCount_pm = 0;
					}
					else if(DigitCount_pm > 0)
					{
						if(DigitCount_pm >= 4)
						{
							if(CurrentCodeSet_pm == -1)
							{
								patterns_pm.Add(105); //START CODE C
								CurrentCodeSet_pm = CodeC_pm;
							}
							else if(CurrentCodeSet_pm != CodeC_pm)
							{
								patterns_pm.Add(99); //CODE C
								CurrentCodeSet_pm = CodeC_pm;
							}

							if((DigitCount_pm % 2) == 0)
							{
								int t = 0;
								for(int j = dataBlockStart_pm; j < i; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns_pm.Add(t);
								}
								CurrentCodeSet_pm = CodeC_pm;
							}
							else
							{
								int t = 0;
								for(int j = dataBlockStart_pm; j < i -1; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns_pm.Add(t);
								}
								
								patterns_pm.Add(101);
								patterns_pm.Add(GetIndexOfCode_pm(this._codeText[i -1], true));
								CurrentCodeSet_pm = CodeA_pm;
							}

						}
						else
						{
							if(CurrentCodeSet_pm == -1)  //Start with Code A
							{
								patterns_pm.Add(103); //START CODE A
								CurrentCodeSet_pm = CodeA_pm;
							}
							else if(CurrentCodeSet_pm != CodeA_pm)
							{
								patterns_pm.Add(101); //CODE A
								CurrentCodeSet_pm = CodeA_pm;
							}
							for(int j = dataBlockStart_pm; j < i; j ++)
							{
								patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], true));
							}
						}

						dataBlockStart_pm = i;
						DigitCount_pm = 0;
					}

				}
				else //CodeB Chars
				{
					CodeBContinueCount_pm ++;
					if(CodeAContinueCount_pm > 0)
					{
						if(CurrentCodeSet_pm == -1)
						{
							patterns_pm.Add(103);//, START CODE A
							CurrentCodeSet_pm = CodeA_pm;
						}
						else if (CurrentCodeSet_pm != CodeA_pm)
						{
							if(CurrentCodeSet_pm == CodeB_pm && CodeAContinueCount_pm == 1)
							{
								patterns_pm.Add(98); //SHIFT
							}
							else
							{
								patterns_pm.Add(101); //CODE A
								CurrentCodeSet_pm = CodeA_pm;
							}
						}
						for(int j = dataBlockStart_pm; j < i; j ++)
						{
							patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], true));
						}

						dataBlockStart_pm = i;
						CodeAContinueCount_pm = 0;
					}
					else if(DigitCount_pm > 0)
					{
						if(DigitCount_pm >= 4)
						{
							if(CurrentCodeSet_pm == -1)
							{
								patterns_pm.Add(105); //START CODE C
								CurrentCodeSet_pm = CodeC_pm;
							}
							else if(CurrentCodeSet_pm != CodeC_pm)
							{
								patterns_pm.Add(99); //CODE C
								CurrentCodeSet_pm = CodeC_pm;
							}

							if((DigitCount_pm % 2) == 0)
							{
								int t = 0;
								for(int j = dataBlockStart_pm; j < i; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns_pm.Add(t);
								}
								CurrentCodeSet_pm = CodeC_pm;
							}
							else
							{
								int t = 0;
								for(int j = dataBlockStart_pm; j < i -1; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns_pm.Add(t);
								}
								
								patterns_pm.Add(100);
								patterns_pm.Add(GetIndexOfCode_pm(this._codeText[i -1], false));
								CurrentCodeSet_pm = CodeB_pm;
							}
						}
						else
						{
							if(CurrentCodeSet_pm == -1)
							{
								patterns_pm.Add(104); //START CODE B
								CurrentCodeSet_pm = CodeB_pm;
							}
							else if(CurrentCodeSet_pm != CodeB_pm)
							{
								patterns_pm.Add(100); //CODE B
								CurrentCodeSet_pm = CodeB_pm;
							}
							for(int j = dataBlockStart_pm; j < i; j ++)
							{
								patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], false));
							}
						}

						dataBlockStart_pm = i;
						DigitCount_pm = 0;
					}

				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			//Write off-block data


			if(CodeAContinueCount_pm > 0)
			{
				//CodeA Buffered chars;
				if(CurrentCodeSet_pm == -1)
				{
					patterns_pm.Add(103);//, START CODE A
					CurrentCodeSet_pm = CodeA_pm;
				}
				else if(CurrentCodeSet_pm != CodeA_pm)
				{
					if(CurrentCodeSet_pm == CodeB_pm && CodeAContinueCount_pm == 1)
					{
						patterns_pm.Add(98); //,SHIFT
					}
					else
					{
						patterns_pm.Add(101);//,CODE A
						CurrentCodeSet_pm = CodeA_pm;
					}
				}

				for(int j = dataBlockStart_pm; j < textLength_pm; j ++)
				{
					patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], true));
				}
			}
			else if(CodeBContinueCount_pm > 0)
			{
				if(CurrentCodeSet_pm == -1)
				{
					patterns_pm.Add(104);//, START CODE B
					CurrentCodeSet_pm = CodeB_pm;
				}
				else if (CurrentCodeSet_pm != CodeB_pm)
				{
					if(CurrentCodeSet_pm == CodeA_pm && CodeBContinueCount_pm == 1)
					{
						patterns_pm.Add(98);//, SHIFT
					}
					else
					{
						patterns_pm.Add(100); //, CODE B
						CurrentCodeSet_pm = CodeB_pm;
					}
				}

				for(int j = dataBlockStart_pm; j < textLength_pm; j ++)
				{
					patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], false));
				}
			}
			else if (DigitCount_pm > 0)
			{
				if(DigitCount_pm >= 4)
				{
					if(CurrentCodeSet_pm == -1)
					{
						patterns_pm.Add(105); //START CODE C
						CurrentCodeSet_pm = CodeC_pm;
					}
					else if(CurrentCodeSet_pm != CodeC_pm)
					{
						patterns_pm.Add(99); //CODE C
						CurrentCodeSet_pm = CodeC_pm;
					}

					if((DigitCount_pm % 2) == 0)
					{
						int t = 0;
						for(int j = dataBlockStart_pm; j < textLength_pm; j ++)
						{
							t = CharToInt(this._codeText[j]) * 10;
							j ++;
							t += CharToInt(this._codeText[j]);
							patterns_pm.Add(t);
						}
					}
					else
					{
						int t = 0;
						for(int j = dataBlockStart_pm; j < textLength_pm -1; j ++)
						{
							t = CharToInt(this._codeText[j]) * 10;
							j ++;
							t += CharToInt(this._codeText[j]);
							patterns_pm.Add(t);
						}
								
						patterns_pm.Add(100);
						patterns_pm.Add(GetIndexOfCode_pm(this._codeText[textLength_pm -1], false));
						CurrentCodeSet_pm = CodeB_pm;
					}

				}
				else
				{
					if(CurrentCodeSet_pm == -1)
					{
						patterns_pm.Add(104); //START CODE B
						CurrentCodeSet_pm = CodeB_pm;
					}
					else if(CurrentCodeSet_pm != CodeB_pm)
					{
						patterns_pm.Add(100); //CODE B
						CurrentCodeSet_pm = CodeB_pm;
					}
					for(int j = dataBlockStart_pm; j < textLength_pm; j ++)
					{
						patterns_pm.Add(GetIndexOfCode_pm(this._codeText[j], false));
					}
				}

			}

			int[] ps_pm = AddCheckSum_pm(patterns_pm);
			_codeData_pm = ps_pm;
		}

		private int[] AddCheckSum_pm(ArrayList patterns_pm)
		{
			int value_pm, checkSum_pm, arrayIndex_pm;
			int[] ps_pm;
			int count_pm = patterns_pm.Count;

			if(BarcodeType == BarCodeType.EAN128)
			{
				
				ps_pm = new int[patterns_pm.Count + 3];
				ps_pm[0] = (int)patterns_pm[0];
				ps_pm[1] = 102;//FNC1
				checkSum_pm = ((int)ps_pm[0]) + 102;//FNC1
				arrayIndex_pm = 2;
			}
			else
			{
				ps_pm = new int[patterns_pm.Count + 2];
				ps_pm[0] = (int)patterns_pm[0];
				checkSum_pm = ((int)ps_pm[0]);
				arrayIndex_pm = 1;
			}
			for(int i = 1; i < count_pm; i ++)
			{
				value_pm = (int)patterns_pm[i];
				ps_pm[arrayIndex_pm] = value_pm;
				checkSum_pm += value_pm * arrayIndex_pm;
				arrayIndex_pm ++;
			}

			ps_pm[ps_pm.Length - 2] = checkSum_pm % 103;
			ps_pm[ps_pm.Length - 1] = 106; //Stop

			return  ps_pm;	  
		}

		private static int GetIndexOfCode_pm(char c_pm, bool useCodeA_pm)
		{
			char[] charSet_pm;
			if(useCodeA_pm)
			{
				charSet_pm = Code128Graphics.CharSetA;
			}
			else
			{
				charSet_pm = Code128Graphics.CharSetB_pm;
			}

			int count_pm = charSet_pm.Length;
			for(int i = 0; i < count_pm; i ++)
			{
				if(c_pm == charSet_pm[i])
				{
					return i;
				}
			}
			return -1;
		}

		internal override void Reset()
		{
			_codeText = String.Empty;
			_codeData_pm = null;
		}

		internal override void DrawBarcode(Graphics g_pm, float barWidth_pm)
		{
			int x_pm = _leftMarginInPixel;

			int y_pm = GetBarTopInPixel();

			using(SolidBrush br_pm = new SolidBrush(this._forecolor))
			{
				int count_pm = this._codeData_pm.Length;
				for(int i = 0; i < count_pm; i ++)
				{
					x_pm += DrawPattern_pm(g_pm, br_pm, Code128Graphics.GetPattern_pm(_codeData_pm[i]), x_pm, y_pm);				}
			}
			DrawBarText(g_pm, y_pm, barWidth_pm, null);
		}

		private int DrawPattern_pm(Graphics g_pm, Brush br_pm, string pattern_pm, int x_pm, int y_pm)
		{
			int totalWidth_pm = 0;
			int width_pm = 0;
			for(int i = 0; i < pattern_pm.Length; i ++)
			{
				width_pm = GetPatternWidth_pm(pattern_pm[i]);
				if((i % 2 )== 0)
				{
					g_pm.FillRectangle(br_pm, x_pm, y_pm, width_pm, this._barHeightInPixel);
				}
				x_pm += width_pm;
				totalWidth_pm += width_pm;
			}
			return totalWidth_pm;
		}
	}
		#endregion abstract method implementation
}
