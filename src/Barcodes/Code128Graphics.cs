/*
 * Turns _codeText into Code 128 symbol values and draws them as bars. InitializeData walks the
 * text, groups characters into runs of digits, control characters and other characters, and emits
 * start, switch, shift and data values into a list. AddCheckSum then adds the mod 103 check value
 * and the stop value, and stores the result in _codeData. MeasureWidth and DrawBarcode both read
 * _codeData, so InitializeData must run first; MeasureWidth does this itself when processData is
 * true. Symbol widths come from GetCodeWidth, bar and space runs come from GetPattern, and both
 * are scaled by _moduleInPixel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace DataReports.Barcodes
{
	internal class Code128Graphics : BarcodeGraphics
	{
		/// <summary>
		/// Set A lookup table: a character's position in it is its symbol value; it has 96 entries
		/// and is built once by the static constructor.
		/// </summary>
		internal static char[] CharSetA;
		private static string validCharSet;
		/// <summary>
		/// Set B lookup table: the 95 printable characters from space to '~' take values 0 to 94,
		/// and the ext characters follow from 95 onward.
		/// </summary>
		private static char[] CharSetB;
		/// <summary>
		/// Characters 0 to 31, which only set A can encode; IsOnlyA tests membership here.
		/// </summary>
		private static char[] onlyA;
		private static char[] onlyB;
		
		/// <summary>
		/// Symbol values from InitializeData, in the order start, data, check value, stop; null
		/// before that and after Reset.
		/// </summary>
		private int[] _codeData;

		/// <summary>
		/// Values for CurrentCodeSet in InitializeData, which uses -1 while no set has been chosen
		/// yet.
		/// </summary>
		private const int CodeA = 0;
		private const int CodeB = 1;
		private const int CodeC = 2;
        

		#region Constructor

		internal Code128Graphics(){}

		/// <summary>
		/// Runs once before the class is first used, so every instance sees the finished tables.
		/// </summary>
		static Code128Graphics()
		{
			// The accepted character set is the base member charsetAll; it is not built from the
			// tables below.
			validCharSet = charsetAll;
			CharSetA = GetCharSetA();
			CharSetB = GetCharSetB();
			onlyA = GetOnlyA();
			onlyB = GetOnlyB();
		}

		#endregion Constructor

		#region Initialize

		/// <summary>
		/// Code set A: values 0 to 63 are space to '_', values 64 to 95 the control characters
		/// NUL to US, so '\t' (9) is 73, '\n' 74 and '\r' 77.
		/// </summary>
		private static char[] GetCharSetA()
		{
			string digit = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_";
			// Concatenation order fixes the symbol values, so inserting a character shifts every
			// later value and changes the encoding.
			return (digit + new string(GetOnlyA())).ToCharArray();
		}

		private static char[] GetOnlyA()
		{
			char[] chars = new char[32];
			for(int i = 0; i < chars.Length; i ++)
			{
				// Each slot holds the char whose code equals its index, giving characters 0 to 31.
				chars[i] = (char)i;
			}
			return chars;
		}

		private static char[] GetCharSetB()
		{
			int index = 0; 
			
			string digitAndAlpha = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
			// These come after the 95 printable characters: '\x7f' takes value 95 and the rest
			// follow at 96 onward.
			string ext = "\x7f" + "\xF5\xF6\xF7\xF8\xF9\xFA\xFB\xFC\xFD\xFE\xFF";
			int totalSize = digitAndAlpha.Length + ext.Length;

			char[] chars = new char[totalSize];
            
			// index carries over between the two calls, so the second string is appended right
			// after the first.
			BuildCharList(ref chars, ref index, digitAndAlpha);
			BuildCharList(ref chars, ref index, ext);

			return chars;
		}

		private static char[] GetOnlyB()
		{
			int index = 0;
			
			// Characters that set B has and set A lacks: backquote, lowercase letters, '{' to '~',
			// and '\x7F'.
			string ext = "`abcdefghijklmnopqrstuvwxyz{|}~"+ "\x7F";
			int totalSize = ext.Length;

			char[] chars = new char[totalSize];

			BuildCharList(ref chars, ref index, ext);
			return chars;
		}

		/// <summary>
		/// Copies data into list starting at index and leaves index one past the last slot written.
		/// list must have room, or the write throws IndexOutOfRangeException.
		/// </summary>
		private static void BuildCharList(ref char[] list, ref int index, string data)
		{
			char ch;
			for(int i = 0; i < data.Length; i ++)
			{
				ch = data[i];
				list[index] = ch;
				index ++;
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
			// AddCheckSum always adds the check value, so assignments are ignored.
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

		internal override void ConvertUnits(float xfactor, float yfactor,
			float DpiX, float DpiY)
		{
			//Nothing to do;
		}

		internal override string GetValidCharSet()
		{
			return validCharSet;
		}

		/// <summary>
		/// Width in pixels is the module count of every value in _codeData, times _moduleInPixel,
		/// plus both margins. With processData false, _codeData must already be set. Example 'AB'
		/// gives 104, 33, 34, 102, 106, which is 4×11+13 = 57 modules; at 2 pixels per module with
		/// margins of 10 and 10, that is 134.
		/// </summary>
		internal override float MeasureWidth(bool processData)
		{
			float ret =0;
			
			if(processData)
			{
				InitializeData();
			}

			int count = _codeData.Length;
			for(int i = 0; i < count; i ++)
			{
				ret +=  GetCodeWidth(_codeData[i]);
			}

			ret *= _moduleInPixel;
			ret += _leftMarginInPixel + _rightMarginInPixel; 
			return ret;
		}

		/// <summary>
		/// Converts one pattern digit to pixels: '3' at 2 pixels per module is 6.
		/// </summary>
		private int GetPatternWidth(char c)
		{
			return _moduleInPixel * (c - '0');
		}

		/// <summary>
		/// Module count for each symbol value: 11 for values 0 to 105, 13 for the stop value 106,
		/// and 0 for anything else, such as the -1 from GetIndexOfCode. For comparison, value 0's
		/// pattern '212222' sums to 11 and the stop pattern '2331112' sums to 13.
		/// </summary>
		private static int GetCodeWidth(int patternIndex)
		{
			switch(patternIndex)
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

		/// <summary>
		/// Element widths in modules for each symbol value, alternating bar and space and starting
		/// with a bar (see DrawPattern). The stop value has seven elements and the others have six.
		/// Unknown values return an empty string, which draws nothing.
		/// </summary>
		static string GetPattern(int index)
		{
			switch(index)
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

		/// <summary>
		/// Accepts only ASCII '0' to '9'; other Unicode digits fall through to the set B branch.
		/// </summary>
		private bool IsDigit(char c)
		{
			return c >= '0' && c <= '9';
		}

		/// <summary>
		/// Linear scan; because onlyA holds characters 0 to 31, this returns true exactly for c
		/// below 32.
		/// </summary>
		private bool IsOnlyA(char c)
		{
			for(int i = 0; i < onlyA.Length; i ++)
			{
				if(onlyA[i] == c)
				{
					return true;
				}
			}
			return false;
		}

		private bool IsOnlyB(char c)
		{
			for(int i = 0; i < onlyB.Length; i ++)
			{
				if(onlyB[i] == c)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Makes a single pass that classifies each character as a digit, a control character
		/// (A-only) or another character, and counts the current run that began at dataBlockStart.
		/// When a character of a different class arrives, the pending run from dataBlockStart to
		/// i-1 is written in its set, switching sets first if needed, and the new run starts at i.
		/// The last run is written after the loop, and the list then goes to AddCheckSum.
		/// </summary>
		internal override void InitializeData()
		{
			char ch;
			int CodeAContinueCount = 0;
			int CodeBContinueCount = 0;
			int DigitCount = 0;

			int CurrentCodeSet = -1; //-1:undefined, 0 - CodeA, 1 - CodeB, 2 - CodeC
			int dataBlockStart = 0;

			int totalCount = 0;
			// The capacity is only an initial size; ArrayList grows if more values are added.
			ArrayList patterns = new ArrayList(2 * _codeText.Length);

			int textLength = _codeText.Length;
			for(int i = 0; i < textLength; i ++)
			{
				ch = this._codeText[i];

				// A digit ends a pending A or B run; if digits are already pending, the run just
				// grows.
				if(IsDigit(ch))
				{
					DigitCount ++;
					if(CodeAContinueCount > 0) //Digit start
					{
						//CodeA Buffered chars;
						if(CurrentCodeSet == -1)
						{
							patterns.Add(103); //START CODE A
							CurrentCodeSet = CodeA;
						}
						else if(CurrentCodeSet != CodeA)
						{
							// A single A character while in set B uses SHIFT, which covers only
							// that character, so CurrentCodeSet stays B; longer runs switch with
							// CODE A.
							if(CurrentCodeSet == CodeB && CodeAContinueCount == 1)
							{
								patterns.Add(98); //,SHIFT
							}
							else
							{
								patterns.Add(101);//,CODE A
								CurrentCodeSet = CodeA;
							}

						}

						// Writes the buffered characters as their CharSetA positions.
						for(int j = dataBlockStart; j < i; j ++)
						{
							patterns.Add(GetIndexOfCode(this._codeText[j], true));
						}

						// The digit at i begins the new run.
						dataBlockStart = i;
						CodeAContinueCount = 0;

					}
					else if(CodeBContinueCount >0) //Digit start
					{
						if(CurrentCodeSet == -1)
						{
							patterns.Add(104);//, START CODE B
							CurrentCodeSet = CodeB;
						}
						else if (CurrentCodeSet != CodeB)
						{
							// Mirrors the A case: one B character inside set A is shifted, and
							// more than one switches to set B.
							if(CurrentCodeSet == CodeA && CodeBContinueCount == 1)
							{
								patterns.Add(98);//, SHIFT
							}
							else
							{
								patterns.Add(100); //, CODE B
								CurrentCodeSet = CodeB;
							}
						}

						for(int j = dataBlockStart; j < i; j ++)
						{
							patterns.Add(GetIndexOfCode(this._codeText[j], false));
						}

						dataBlockStart = i;
						CodeBContinueCount = 0;
					}

				}
				else if (IsOnlyA(ch)) //Only Legal in CodeA, treat as CodeA.
				{
					// A control character ends a pending B run or digit run.
					CodeAContinueCount ++;
					if(CodeBContinueCount > 0)
					{
						if(CurrentCodeSet == -1)
						{
							patterns.Add(104); //START B
							CurrentCodeSet = CodeB;
						}
						else if(CurrentCodeSet != CodeB)
						{

							if(CurrentCodeSet == CodeA && CodeBContinueCount == 1)
							{
								patterns.Add(98); //SHIFT
							}
							else
							{
								patterns.Add(100); //CODE B
								CurrentCodeSet = CodeB;
							}
						}
						for(int j = dataBlockStart; j < i; j ++)
						{
							patterns.Add(GetIndexOfCode(this._codeText[j], false));
						}

						dataBlockStart = i;
						CodeBContinueCount = 0;
					}
					else if(DigitCount > 0)
					{
						// Runs of four or more digits go to set C as pairs; shorter runs are
						// written as single characters in set A.
						if(DigitCount >= 4)
						{
							if(CurrentCodeSet == -1)
							{
								patterns.Add(105); //START CODE C
								CurrentCodeSet = CodeC;
							}
							else if(CurrentCodeSet != CodeC)
							{
								patterns.Add(99); //CODE C
								CurrentCodeSet = CodeC;
							}

							// With an even count every digit is paired; the inner j++ moves to the
							// second digit, so each iteration consumes two digits.
							if((DigitCount % 2) == 0)
							{
								int t = 0;
								for(int j = dataBlockStart; j < i; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns.Add(t);
								}
								CurrentCodeSet = CodeC;
							}
							else
							{
								// With an odd count, all but the last digit are paired, then the
								// code switches to set A and writes the last digit as an A
								// character. For example, '12345' followed by '\t' gives 105, two
								// pair values, 101, and 21 for '5'.
								int t = 0;
								for(int j = dataBlockStart; j < i -1; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns.Add(t);
								}
								
								patterns.Add(101);
								patterns.Add(GetIndexOfCode(this._codeText[i -1], true));
								CurrentCodeSet = CodeA;
							}

						}
						else
						{
							// In a short run, each digit becomes a CharSetA value, so 3 digits
							// cost 3 symbols instead of a switch to set C.
							if(CurrentCodeSet == -1)  //Start with Code A
							{
								patterns.Add(103); //START CODE A
								CurrentCodeSet = CodeA;
							}
							else if(CurrentCodeSet != CodeA)
							{
								patterns.Add(101); //CODE A
								CurrentCodeSet = CodeA;
							}
							for(int j = dataBlockStart; j < i; j ++)
							{
								patterns.Add(GetIndexOfCode(this._codeText[j], true));
							}
						}

						dataBlockStart = i;
						DigitCount = 0;
					}

				}
				else //CodeB Chars
				{
					// Every remaining character counts as set B, including characters missing from
					// CharSetB, which GetIndexOfCode maps to -1.
					CodeBContinueCount ++;
					if(CodeAContinueCount > 0)
					{
						if(CurrentCodeSet == -1)
						{
							patterns.Add(103);//, START CODE A
							CurrentCodeSet = CodeA;
						}
						else if (CurrentCodeSet != CodeA)
						{
							if(CurrentCodeSet == CodeB && CodeAContinueCount == 1)
							{
								patterns.Add(98); //SHIFT
							}
							else
							{
								patterns.Add(101); //CODE A
								CurrentCodeSet = CodeA;
							}
						}
						for(int j = dataBlockStart; j < i; j ++)
						{
							patterns.Add(GetIndexOfCode(this._codeText[j], true));
						}

						dataBlockStart = i;
						CodeAContinueCount = 0;
					}
					else if(DigitCount > 0)
					{
						if(DigitCount >= 4)
						{
							if(CurrentCodeSet == -1)
							{
								patterns.Add(105); //START CODE C
								CurrentCodeSet = CodeC;
							}
							else if(CurrentCodeSet != CodeC)
							{
								patterns.Add(99); //CODE C
								CurrentCodeSet = CodeC;
							}

							if((DigitCount % 2) == 0)
							{
								int t = 0;
								for(int j = dataBlockStart; j < i; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns.Add(t);
								}
								CurrentCodeSet = CodeC;
							}
							else
							{
								// An odd run before a B character ends with its last digit in set
								// B. For example, '12345x' gives 105, two pair values, 100, 21 for
								// '5', and then 88 for 'x'.
								int t = 0;
								for(int j = dataBlockStart; j < i -1; j ++)
								{
									t = CharToInt(this._codeText[j]) * 10;
									j ++;
									t += CharToInt(this._codeText[j]);
									patterns.Add(t);
								}
								
								patterns.Add(100);
								patterns.Add(GetIndexOfCode(this._codeText[i -1], false));
								CurrentCodeSet = CodeB;
							}
						}
						else
						{
							if(CurrentCodeSet == -1)
							{
								patterns.Add(104); //START CODE B
								CurrentCodeSet = CodeB;
							}
							else if(CurrentCodeSet != CodeB)
							{
								patterns.Add(100); //CODE B
								CurrentCodeSet = CodeB;
							}
							for(int j = dataBlockStart; j < i; j ++)
							{
								patterns.Add(GetIndexOfCode(this._codeText[j], false));
							}
						}

						dataBlockStart = i;
						DigitCount = 0;
					}

				}
			}

			//////////////////////////////////////////////////////////////////////////////////
			//Write off-block data


			if(CodeAContinueCount > 0)
			{
				//CodeA Buffered chars;
				if(CurrentCodeSet == -1)
				{
					// After the loop, one run is still pending; it is written the same way, but up
					// to textLength. Text made only of control characters starts here with set A.
					patterns.Add(103);//, START CODE A
					CurrentCodeSet = CodeA;
				}
				else if(CurrentCodeSet != CodeA)
				{
					if(CurrentCodeSet == CodeB && CodeAContinueCount == 1)
					{
						patterns.Add(98); //,SHIFT
					}
					else
					{
						patterns.Add(101);//,CODE A
						CurrentCodeSet = CodeA;
					}
				}

				for(int j = dataBlockStart; j < textLength; j ++)
				{
					patterns.Add(GetIndexOfCode(this._codeText[j], true));
				}
			}
			else if(CodeBContinueCount > 0)
			{
				if(CurrentCodeSet == -1)
				{
					patterns.Add(104);//, START CODE B
					CurrentCodeSet = CodeB;
				}
				else if (CurrentCodeSet != CodeB)
				{
					if(CurrentCodeSet == CodeA && CodeBContinueCount == 1)
					{
						patterns.Add(98);//, SHIFT
					}
					else
					{
						patterns.Add(100); //, CODE B
						CurrentCodeSet = CodeB;
					}
				}

				for(int j = dataBlockStart; j < textLength; j ++)
				{
					patterns.Add(GetIndexOfCode(this._codeText[j], false));
				}
			}
			else if (DigitCount > 0)
			{
				// Trailing digits: four or more go to set C, so '123456' on its own gives 105 and
				// three pair values.
				if(DigitCount >= 4)
				{
					if(CurrentCodeSet == -1)
					{
						patterns.Add(105); //START CODE C
						CurrentCodeSet = CodeC;
					}
					else if(CurrentCodeSet != CodeC)
					{
						patterns.Add(99); //CODE C
						CurrentCodeSet = CodeC;
					}

					if((DigitCount % 2) == 0)
					{
						int t = 0;
						for(int j = dataBlockStart; j < textLength; j ++)
						{
							t = CharToInt(this._codeText[j]) * 10;
							j ++;
							t += CharToInt(this._codeText[j]);
							patterns.Add(t);
						}
					}
					else
					{
						int t = 0;
						for(int j = dataBlockStart; j < textLength -1; j ++)
						{
							t = CharToInt(this._codeText[j]) * 10;
							j ++;
							t += CharToInt(this._codeText[j]);
							patterns.Add(t);
						}
								
						// An odd trailing run ends with its last digit in set B; for example,
						// '12345' gives 105, two pair values, 100, and the CharSetB value of '5'.
						patterns.Add(100);
						patterns.Add(GetIndexOfCode(this._codeText[textLength -1], false));
						CurrentCodeSet = CodeB;
					}

				}
				else
				{
					// A trailing run of fewer than four digits is written in set B; '12' on its
					// own gives 104 and then the CharSetB values of '1' and '2'.
					if(CurrentCodeSet == -1)
					{
						patterns.Add(104); //START CODE B
						CurrentCodeSet = CodeB;
					}
					else if(CurrentCodeSet != CodeB)
					{
						patterns.Add(100); //CODE B
						CurrentCodeSet = CodeB;
					}
					for(int j = dataBlockStart; j < textLength; j ++)
					{
						patterns.Add(GetIndexOfCode(this._codeText[j], false));
					}
				}

			}

			// Empty text leaves patterns empty, and AddCheckSum then throws on patterns[0].
			_codeData = AddCheckSum(patterns);
		}

		/// <summary>
		/// Copies the values into an array with room for the check and stop values. The start value
		/// is counted once, and every later value is weighted by its array position. Example 'AB'
		/// from 104, 33, 34: 104 + 33×1 + 34×2 = 205, and 205 % 103 = 102, so the result is 104,
		/// 33, 34, 102, 106.
		/// </summary>
		private int[] AddCheckSum(ArrayList patterns)
		{
			int symbolValue, checkSum, arrayIndex;
			int[] ps;
			int count = patterns.Count;

			// When BarcodeType reports EAN128, value 102 is inserted after the start with weight
			// 1, so the data values take weights from 2 onward.
			if(BarcodeType == BarCodeType.EAN128)
			{
				
				ps = new int[patterns.Count + 3];
				ps[0] = (int)patterns[0];
				ps[1] = 102;//FNC1
				checkSum = ps[0] + 102;//FNC1
				arrayIndex = 2;
			}
			else
			{
				ps = new int[patterns.Count + 2];
				ps[0] = (int)patterns[0];
				checkSum = ps[0];
				arrayIndex = 1;
			}
			for(int i = 1; i < count; i ++)
			{
				symbolValue = (int)patterns[i];
				ps[arrayIndex] = symbolValue;
				checkSum += symbolValue * arrayIndex;
				arrayIndex ++;
			}

			ps[ps.Length - 2] = checkSum % 103;
			ps[ps.Length - 1] = 106; //Stop

			return  ps;	  
		}

		/// <summary>
		/// The symbol value of c is its position in the chosen table, found by linear scan. It
		/// returns -1 if c is absent, which later gives zero width and an empty pattern.
		/// </summary>
		private static int GetIndexOfCode(char c, bool useCodeA)
		{
			char[] charSet;
			if(useCodeA)
			{
				charSet = Code128Graphics.CharSetA;
			}
			else
			{
				charSet = Code128Graphics.CharSetB;
			}

			int count = charSet.Length;
			for(int i = 0; i < count; i ++)
			{
				if(c == charSet[i])
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// After Reset, _codeData is null, so InitializeData must run again before
		/// MeasureWidth(false) or DrawBarcode.
		/// </summary>
		internal override void Reset()
		{
			_codeText = String.Empty;
			_codeData = null;
		}

		/// <summary>
		/// Draws each value's pattern left to right from the left margin, advancing x by the
		/// returned width, then calls DrawBarText with the bar top y. It uses the current _codeData
		/// and does not prepare it.
		/// </summary>
		internal override void DrawBarcode(Graphics g, float barWidth)
		{
			int x = _leftMarginInPixel;

			int y = GetBarTopInPixel();

			using(SolidBrush br = new SolidBrush(this._forecolor))
			{
				int count = this._codeData.Length;
				for(int i = 0; i < count; i ++)
				{
					x += DrawPattern(g, br, Code128Graphics.GetPattern(_codeData[i]), x, y);				}
			}
			DrawBarText(g, y, barWidth, null);
		}

		/// <summary>
		/// Even positions in the pattern are bars filled with br; odd positions are spaces that
		/// only advance x. Returns the total pixel width so the caller can place the next symbol.
		/// </summary>
		private int DrawPattern(Graphics g, Brush br, string pattern, int x, int y)
		{
			int totalWidth = 0;
			int width = 0;
			for(int i = 0; i < pattern.Length; i ++)
			{
				width = GetPatternWidth(pattern[i]);
				if((i % 2 )== 0)
				{
					g.FillRectangle(br, x, y, width, this._barHeightInPixel);
				}
				x += width;
				totalWidth += width;
			}
			return totalWidth;
		}
	}
		#endregion abstract method implementation
}
