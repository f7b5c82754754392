/*
 * Encrypts and decrypts strings with RijndaelManaged and moves cipher text between a parameter key
 * set and a network key set. CodeString does the work: procFlg picks one of three seed key/IV
 * pairs, and CreateCodeNumber adjusts two numbers. NtComDllCtrl.GetCodeInfo takes those and fills
 * key and IV buffers, ZeroFill sizes the bytes for the cipher, and a CryptoStream turns UTF-8 text
 * into Base64 cipher text or back. EncryParam2NW and both DecryNW2Param overloads check input with
 * CompString, then chain CodeString calls with different flags. Those methods catch their own
 * exceptions, log them through MiwsException and return false.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Text;
using NorreRa.ActionInfo;
using NorreRa.ComConst;
using NorreRa.MiwsExcept;
using NorreRa.NtComDll;

namespace NorreRa.Code
{
    /// <summary>
    /// エンコード、デコード処理を行うクラス
    /// </summary>
	public class CodeCtrl
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public CodeCtrl()
		{
		}
		/// <summary> 
		/// 暗号・復号化 を行う
		/// </summary> 
		/// <param name="IsEncrypt"> 暗号化:TRUE 復号化:FALSE </param> 
		/// <param name="procFlg">暗号化、復号化フラグ</param> 
		/// <param name="inString"> 元の文字列 </param> 
		/// <param name="outString"> 暗号・復号化された文字列 </param> 
		/// <returns> True:成功 / False:失敗 </returns> 

		public static bool CodeString(bool IsEncrypt, int procFlg, string inString, out string outString)
		{
			bool bresult = false;
			MiwsException olog = new MiwsException(ErrorInfo.METHODNAME_CS_CODE_STRING());
			// Cleared first so each failure path hands back null through outString.
			outString = null;

			try
			{
				olog.NtLogOut(1, ErrorInfo.METHODIN());

				if (IsEncrypt)
				{
					// The input itself is masked as ***; only the direction and procFlg reach the
					// log.
					olog.NtLogOut(2, ErrorInfo.PARAM1_CS_CODE_STRING_PLUS() + "***" + 
											 ErrorInfo.PARAM2_CS_CODE_STRING() + procFlg);
				}
				else
				{
					olog.NtLogOut(2, ErrorInfo.PARAM1_CS_CODE_STRING_MINUS() + "***" + 
											 ErrorInfo.PARAM2_CS_CODE_STRING() + procFlg);
				}

				// 入力値チェック
				if( inString == null || inString.Length == 0 ){
					// Null or empty input is rejected before any decoding; throwing olog lands in
					// the MiwsException catch below, which outputs it by the mode set here.
					olog.SetParameter( MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_STRING_PARAM_ERROR() );
					throw olog;
				}

				byte[]	output			= null;
				byte[]	inByte			= null;

				if (IsEncrypt)
				{
					inByte = Encoding.UTF8.GetBytes(inString);
				}
				else 
				{
					// Decryption expects the Base64 text the encrypt branch produces; invalid
					// Base64 throws FormatException, which the generic catch handles with an error
					// dialog.
					inByte = Convert.FromBase64String(inString);
				}

				// Buffers passed to GetCodeInfo; their contents after that call become the key and
				// IV text fed to ZeroFill.
				StringBuilder	code_key		= new StringBuilder( AbComConst.CODE_MAX_KEY_SIZE );	// key
				StringBuilder	code_iv			= new StringBuilder( AbComConst.CODE_MAX_IV_SIZE );		// IV
                string key = null;
                string iv = null;

				int	pFlgA			= AbComConst.NT_SEC_KEY_CODE_A;
				int	pFlgB			= AbComConst.NT_SEC_KEY_CODE_B;

				//キーペア作成処理===========================================================
				if (procFlg == AbComConst.CODE_FLG1_NW)
				{
					// procFlg selects the seed pair: CODE_FLG1_NW the first, CODE_FLG2_KEY the
					// second, and any other value the third. A value must be decrypted with the
					// flag used to encrypt it, or the key and IV differ.
					iv = AbComConst.CODE_SEED_IV1;
					key = AbComConst.CODE_SEED_KEY1;
				}
				else if (procFlg == AbComConst.CODE_FLG2_KEY)
				{
					iv = AbComConst.CODE_SEED_IV2;
					key = AbComConst.CODE_SEED_KEY2;
				}
				else 
				{
					iv = AbComConst.CODE_SEED_IV3;
					key = AbComConst.CODE_SEED_KEY3;
				}

				// Must run before GetCodeInfo: this call takes the CREATE branch, adding a seed to
				// pFlgA and integer-dividing pFlgB by another.
				CreateCodeNumber( AbComConst.NT_SEC_KEY_CREATE_CREATE, ref pFlgA, ref pFlgB );
				if (NtComDllCtrl.GetCodeInfo(pFlgA, pFlgB, procFlg, key, iv, code_key, code_iv) == AbComConst.NT_FAILED){
					// inString is not needed once inByte is built, so it is reused to carry the
					// error message.
					inString = ErrorInfo.MSG_CODE_STRING_API_ERROR();
					
					olog.SetParameter(MiwsException.OUT_MODE_ERROUT, inString);
					throw olog;
				}
				//キーペア作成処理===========================================================

				RijndaelManaged	rij = new RijndaelManaged();
				// RijndaelManaged starts with a 32-byte key and a 16-byte IV; ZeroFill pads or
				// folds the UTF-8 bytes of the returned text to exactly those lengths so the
				// setters accept them.
				rij.Key = ZeroFill(Encoding.UTF8.GetBytes(code_key.ToString()), rij.Key.Length);
				rij.IV = ZeroFill(Encoding.UTF8.GetBytes(code_iv.ToString()), rij.IV.Length);
	
				using (MemoryStream	ms = new MemoryStream())
				{
					if (IsEncrypt)
					{
						using (CryptoStream cs = new CryptoStream(ms, rij.CreateEncryptor(), CryptoStreamMode.Write))
						{
							cs.Write(inByte, 0, inByte.Length);
							// FlushFinalBlock writes the last block with PKCS7 padding, so ms must
							// be read after it. Example: 5 UTF-8 bytes become 16 cipher bytes,
							// which Base64 turns into 24 characters.
							cs.FlushFinalBlock();

							output = ms.ToArray();
						}
					}
					else
					{
						using (CryptoStream cs = new CryptoStream(ms, rij.CreateDecryptor(), CryptoStreamMode.Write))
						{
							cs.Write(inByte, 0, inByte.Length);
							// Here FlushFinalBlock strips the padding; a wrong key, wrong flag or
							// altered data usually fails that check with a CryptographicException,
							// caught below.
							cs.FlushFinalBlock();

							output = ms.ToArray();
						}
					}
				}
				
				if (IsEncrypt)
				{
					outString = Convert.ToBase64String(output);
				}
				else
				{
					outString = Encoding.UTF8.GetString(output);
				}

				bresult = true;
			}
			catch(MiwsException e)
			{
				e.NtOutwithMode();
			}
			catch(Exception e)
			{
				// Any other exception, such as one from Base64 decoding, the cipher, or seed
				// parsing in CreateCodeNumber, is logged with an error dialog and bresult stays
				// false.
				olog.SetParameter(e.Message);
				olog.NtErrOutWithDialog();
			}
			finally
			{
				olog.NtLogOut( 1, ErrorInfo.METHODOUT());
			}

			return bresult;
		}

		/// <summary>
		/// key、iv鍵作成処理
		/// </summary>
		/// <param name="procID">処理区分</param>
		/// <param name="key1Number">要素１</param>
		/// <param name="key2Number">要素２</param>
		public static void CreateCodeNumber( int procID, ref int key1Number, ref int key2Number )
		{
			// Seeds are read as decimal text from ErrorInfo on every call; Convert.ToInt32 throws
			// FormatException for text that is not a base-10 integer, and nothing here catches it.
			string	CODE_SEED_FILE_FLG1					= ErrorInfo.CODE_SEED_FILE_FLG1();				// key1定数文字列
			string	CODE_SEED_FILE_FLG2					= ErrorInfo.CODE_SEED_FILE_FLG2();				// key2定数文字列
			string	CODE_SEED_FILE_FLG3					= ErrorInfo.CODE_SEED_FILE_FLG3();				// key3定数文字列
			string	CODE_SEED_FILE_FLG4					= ErrorInfo.CODE_SEED_FILE_FLG4();				// key4定数文字列
			string	CODE_SEED_SYSTEM_FLG1				= ErrorInfo.CODE_SEED_SYSTEM_FLG1();		// system1定数文字列
			string	CODE_SEED_SYSTEM_FLG2				= ErrorInfo.CODE_SEED_SYSTEM_FLG2();		// system2定数文字列
			string	CODE_SEED_SYSTEM_FLG3				= ErrorInfo.CODE_SEED_SYSTEM_FLG3();			// system3定数文字列
			// system4 comes from CODE_SEED_VERSION, the value AbXmlParam also stores as its
			// current version, so it must parse as an integer whenever the WIN branch runs.
			string	CODE_SEED_SYSTEM_FLG4				= ErrorInfo.CODE_SEED_VERSION();			// system4定数文字列
			string	CODE_SEED_SYSTEM_FLG5				= ErrorInfo.CODE_SEED_SYSTEM_FLG5();			// system5定数文字列

			// procID picks one transform applied in place to both ref arguments, so callers pass
			// starting values and read the results afterwards.
			if (procID == AbComConst.NT_SEC_KEY_CREATE_CREATE)
			{
				key1Number = key1Number + Convert.ToInt32(CODE_SEED_FILE_FLG1,10);
				// Integer division truncates, e.g. 7 / 2 gives 3; a seed parsing to 0 raises
				// DivideByZeroException.
				key2Number = key2Number / Convert.ToInt32(CODE_SEED_FILE_FLG2,10);
			}
			else if ( procID == AbComConst.NT_SEC_KEY_CREATE_PRN )
			{
				key1Number = key1Number - Convert.ToInt32(CODE_SEED_FILE_FLG3,10);
				key2Number = key2Number / Convert.ToInt32(CODE_SEED_FILE_FLG4,10);
			}
			else if ( procID == AbComConst.NT_SEC_KEY_CREATE_CUT )
			{
				key1Number = key1Number - Convert.ToInt32(CODE_SEED_SYSTEM_FLG1,10);
				key2Number = key2Number * Convert.ToInt32(CODE_SEED_SYSTEM_FLG2,10);
			}
			else if ( procID == AbComConst.NT_SEC_KEY_CREATE_WIN )
			{
				// Order matters: key1Number is multiplied first and the version seed added after,
				// giving k*a + b, not k*(a + b).
				key1Number = key1Number * Convert.ToInt32(CODE_SEED_SYSTEM_FLG3,10);
				key1Number = key1Number + Convert.ToInt32(CODE_SEED_SYSTEM_FLG4,10);
				key2Number = key2Number * Convert.ToInt32(CODE_SEED_SYSTEM_FLG5,10);
			}
			else
			{
				// An unknown procID zeroes both numbers instead of leaving them unchanged.
				key1Number = 0;
				key2Number = 0;
			}
		}

		/// <summary> 
		/// 指定されたバイト配列を指定された長さにします（不足分は0埋め、超過分はXORで畳み込み）
		/// </summary> 
		/// <param name="input">対象のバイト配列</param>  
		/// <param name="length">バイト配列の長さ</param>  
		/// <returns>指定された長さに整形したバイト配列</returns>  
		private static byte[] ZeroFill(byte[] input, int length)
		{
			byte[] result = new byte[length];
			// Short input is copied to the front and the rest keeps the array's zeros, e.g. 5
			// bytes into 16 leave result[5..15] at 0.
			if (input.Length <= length)
			{
				for (int i = 0; i < input.Length; i++)
				{
					result[i] = input[i];
				}
			}
			else
			{
				int index = 0;
				// Longer input is folded: bytes wrap around and XOR into what is already there,
				// e.g. 20 bytes into 16 put input[0] ^ input[16] through input[3] ^ input[19] in
				// result[0..3].
				for (int i = 0; i < input.Length; i++)
				{
						result[index++] ^= input[i];
						if (index >= result.Length)
						{
							index = 0;
						}
				}
			}
			return result;
		}

        /// <summary> 
        /// 入力文字列が空でなく、比較元の文字列と異なるかを判定する
        /// </summary> 
        /// <param name="pszdecKoklog">判定対象の文字列</param>
        /// <param name="pszString">比較元の文字列</param>
        /// <returns>不一致:True 一致または空:False</returns>  
        private static bool CompString(string pszdecKoklog, string pszString)
        {
            bool result = false;
            MiwsException olog = new MiwsException(ErrorInfo.METHODNAME_CS_COMP_STRING());
            try
            {
                olog.NtLogOut(1, ErrorInfo.METHODIN());

                // CompareTo is culture-sensitive and puts null before any string, so non-empty
                // input against a null pszString gives true. Example: ("abc", "abc") gives false,
                // ("abc", "") gives true.
                if (pszdecKoklog == null || (pszdecKoklog.Length == 0) || (pszdecKoklog.CompareTo(pszString) == 0))
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            catch (MiwsException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                olog.SetParameter(e.Message);
                olog.NtErrOutWithDialog();
            }
            finally
            {
                olog.NtLogOut(1, ErrorInfo.METHODOUT());
            }
            return result;
        }

        /// <summary>
        /// パラメータ用の暗号文字列をネットワーク用の暗号文字列に変換する
        /// </summary>
        /// <param name="inputStr">パラメータ用の暗号文字列</param>
        /// <param name="inputSetInit">初期値の文字列</param>
        /// <param name="output">ネットワーク用の暗号文字列</param>
        /// <returns>True:成功 / False:失敗</returns>
        public static bool EncryParam2NW(string inputStr,string inputSetInit,ref string output)
        {
            bool result = false;
            string decry = null;
            MiwsException olog = new MiwsException(ErrorInfo.METHODNAME_ENCRY_PARAM2NW());
            try
            {
                olog.NtLogOut(1, ErrorInfo.METHODIN());

                output = null;

                // 入力値チェック
                if (!CompString(inputStr, inputSetInit))
                {
                    // Input equal to inputSetInit, or null or empty, is rejected before any
                    // decryption.
                    olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_INPUT_ERROR());
                    throw olog;
                }

                // パラメータ用の復号化
                if (!CodeString(false, AbComConst.CODE_FLG3_PARAM, inputStr, out decry))
                {
                    // The parameter cipher is decrypted with the CODE_FLG3_PARAM key set, and the
                    // plaintext in decry is then re-encrypted with the CODE_FLG1_NW set; decry
                    // itself is not returned.
                    olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_DECRYPT_ERROR());
                    throw olog;
                }

                // ネットワーク用の暗号化
                if (!CodeString(true, AbComConst.CODE_FLG1_NW, decry, out output))
                {
                    olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_ENCRYPT_ERROR());
                    throw olog;
                }

                result = true;
            }
            catch (MiwsException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                olog.SetParameter(e.Message);
                olog.NtErrOutWithDialog();
            }
            finally
            {
                olog.NtLogOut(1, ErrorInfo.METHODOUT());
            }
            return result;
        }

        /// <summary>
        /// ネットワーク用の暗号文字列を復号化する
        /// </summary>
        /// <param name="inputStr">ネットワーク用の暗号文字列</param>
        /// <param name="outputDecry">復号化した文字列</param>
        /// <returns>True:成功 / False:失敗</returns>
        public static bool DecryNW2Param(string inputStr, ref string outputDecry)
        {
            bool result = false;
            MiwsException olog = new MiwsException(ErrorInfo.METHODNAME_DECRY_NW2PARAM());
            try
            {
                olog.NtLogOut(1, ErrorInfo.METHODIN());

                outputDecry = null;

                // 入力値チェック
                if (!CompString(inputStr, ""))
                {
                    olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_INPUT_ERROR());
                    throw olog;
                }

                // ネットワーク用の復号化
                if (!CodeString(false, AbComConst.CODE_FLG1_NW, inputStr, out outputDecry))
                {
                    olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_DECRYPT_ERROR());
                    throw olog;
                }

                result = true;
            }
            catch (MiwsException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                olog.SetParameter(e.Message);
                olog.NtErrOutWithDialog();
            }
            finally
            {
                olog.NtLogOut(1, ErrorInfo.METHODOUT());
            }
            return result;
        }

        /// <summary>
        /// ネットワーク用の暗号文字列を復号化し、パラメータ用に暗号化する
        /// </summary>
        /// <param name="inputStr">ネットワーク用の暗号文字列</param>
        /// <param name="outputDecry">復号化した文字列</param>
        /// <param name="outputEncry">パラメータ用の暗号文字列</param>
        /// <returns>True:成功 / False:失敗</returns>
        public static bool DecryNW2Param(string inputStr, ref string outputDecry, ref string outputEncry)
        {
            bool result = false;
            MiwsException olog = new MiwsException(ErrorInfo.METHODNAME_DECRY_NW2PARAM_ENCRY());
            try
            {
                olog.NtLogOut(1, ErrorInfo.METHODIN());

                outputEncry = null;

                // If the inner overload fails it has already logged its own error, so this method
                // just returns false with outputEncry null.
                if (DecryNW2Param(inputStr, ref outputDecry))
                {
                    // パラメータ用の暗号化
                    if (!CodeString(true, AbComConst.CODE_FLG3_PARAM, outputDecry, out outputEncry))
                    {
                        // On success outputEncry holds the plaintext re-encrypted with the
                        // CODE_FLG3_PARAM key set, the reverse of EncryParam2NW.
                        olog.SetParameter(MiwsException.OUT_MODE_ERROUT, ErrorInfo.MSG_CODE_ENCRYPT_ERROR());
                        throw olog;
                    }

                    result = true;
                }
            }
            catch (MiwsException e)
            {
                e.NtOutwithMode();
            }
            catch (Exception e)
            {
                olog.SetParameter(e.Message);
                olog.NtErrOutWithDialog();
            }
            finally
            {
                olog.NtLogOut(1, ErrorInfo.METHODOUT());
            }
            return result;
        }

    }
}
