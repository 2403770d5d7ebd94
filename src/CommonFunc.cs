/*
 * Static helpers for a Windows Forms client. They read DataTable cells without throwing, pull text
 * out of tag-delimited strings, and double quotes for filter text. They also read and write string
 * values under HKEY_LOCAL_MACHINE, copy values between scTextBox controls and a DataRow, build
 * decimal limits, rewrite exponent notation as fixed notation, and cut strings to a byte length.
 * Most methods catch exceptions and return an empty string, zero or DBNull instead. ReadField
 * relies on RepInvdChar before it builds a DataTable.Select filter. View2Entity and Entity2View
 * share one rule: the column name is the control name without its first seven characters, in upper
 * case.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using Renlera.Common.SmartControl;
using Renlera.Common.Data;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Drawing;
using Renlera.Common.IKey;

namespace Renlera.DEC.UI
{
    /// <summary>
    /// DEC公用函数集
    /// </summary>
    public class CommonFunc
    {
        // 除了isNull等 会产生安全异常的操作
        // 一般不使用try catch ，只有在不如此做会影响业务正常实施的情况下
        // 才使用try catch。因为：
        // 1.try catch将会降低软件运行速度
        // 2.在代码中处处是try catch 将非常影响代码易读性
        private CommonFunc()
        {
        }

        /// <summary>
        /// 读取数据表中的字符串数据，在DataNull的
        /// </summary>
        /// <param name="table"></param>
        /// <param name="row"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string SafeRead(DataTable table , int row , string field)
        {
            // A null table, a row index out of range and a missing column all give an empty
            // string, just as a DBNull cell does.
            try
            {
                if (table.Rows[row].IsNull(field))return string.Empty;
                return table.Rows[row][field].ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 读取数据表中的某一字段，类型为 string
        /// </summary>
        /// <param name="dataTable">句柄表对象</param>
        /// <param name="uniqueName">唯一主键名字</param>
        /// <param name="uniqueKeyValue">唯一主键值</param>
        /// <param name="fieldName">sql关键名</param>
        /// <returns></returns>
        public static string ReadField(DataTable dataTable , string uniqueName , string uniqueKeyValue , string fieldName)
        {
            string strTemp = string.Empty;
            // Quotes in the key value are doubled so the filter stays one string literal;
            // uniqueName goes in as it is. For key O'Neil the filter is ID = 'O''Neil'. Only the
            // first matching row is read, no match returns empty, and a missing fieldName column
            // throws.
            DataRow[] drTemp = dataTable.Select(uniqueName + " = '" + RepInvdChar(uniqueKeyValue) + "'" );
            if(drTemp.Length > 0)strTemp =  drTemp[0][fieldName].ToString();
            return strTemp;
        }


        /// <summary>
        /// 把字符格式化为YYYYMMDD
        /// 如果字符串不能格式化为日期，则返回空串
        /// </summary>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string FormatDate(string srcStr)
        {
            string newStr;
            try
            {
                // DateTime.Parse follows the current culture. Input that cannot be parsed, null
                // included, gives an empty string; parsed input comes back as a four-digit year,
                // then two-digit month and day.
                newStr = DateTime.Parse(srcStr).ToString("yyyyMMdd");
            }
            catch(Exception )
            {
                newStr =string.Empty;
            }
            return newStr;
        }

        /// <summary>
        /// 获取 如：<ChmlNo> 00037598 </ChmlNo> 的值 
        /// </summary>
        /// <param name="srcStr"></param>
        /// <param name="tag">这里给出的是"ChmlNo"</param>
        /// <returns></returns>
        public static string GetFakeXmlNodeValue(string srcStr , string tag)
        {
            int tagLen = tag.Length;
            int iBegin , iEnd ;
            try
            {
                // 首先获取开始与结束索引
                iBegin = srcStr.IndexOf("<" + tag + ">");
                // The search for the closing tag starts just past the opening tag, whose text is
                // tag.Length + 2 characters long. A null srcStr is caught here and gives an empty
                // string.
                iEnd = srcStr.IndexOf("</" + tag + ">" , iBegin + tagLen + 2);
            }
            catch(Exception)
            {
                return string.Empty;
            }
            
            // 判断开始与结束是否合法
            if(iBegin < 0 || iEnd < 0) return string.Empty;

            // Example: srcStr "<A>12</A>" and tag "A" give tagLen 1, iBegin 0 and iEnd 5, so
            // Substring(3, 2) returns "12". Spaces between the tags are kept.
            return srcStr.Substring(iBegin + tagLen + 2, iEnd - iBegin - tagLen - 2);

        }
        /// <summary>
        /// 对于创建SQL语句时，需要转换的字符进行转换。
        /// </summary>
        /// <param name="originalString"></param>
        /// <returns></returns>
        public static string RepInvdChar(string originalString )
        {
            if(originalString == null)return null;
            // Null passes through as null, and the single quote is the only character changed.
            return originalString.Replace("'" , "''");
        }

        /// <summary>
        /// 读取DEC注册表选项字段默认值
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string ReadDefaultValue(string fieldName)
        {
            RegistryKey key, key2;
            string strtemp = string.Empty;

            // Registry.LocalMachine is the local machine's HKEY_LOCAL_MACHINE.
            key = Registry.LocalMachine;
            // The key is opened read-only. If the key or the value is absent, OpenSubKey or
            // GetValue returns null and the call below throws; the catch turns that into an empty
            // string.
            key2 = key.OpenSubKey(@"Software\Renlera\报关行版\DEC");

            try
            {
                strtemp = key2.GetValue(fieldName).ToString();
            }
            catch
            {
                strtemp = string.Empty;
            }
            // key2 is checked for null because it stays null when the subkey does not exist.
            if (key2 != null) key2.Close();

            return strtemp;
        }

        /// <summary>
        /// 读取指定注册表子键
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static string ReadDefaultValue(string keyPath ,string fieldName)
        {
            RegistryKey key, key2;
            string strtemp = string.Empty;

            key = Registry.LocalMachine;
            // This overload behaves like the one above, but reads from any caller-given path under
            // HKEY_LOCAL_MACHINE.
            key2 = key.OpenSubKey(keyPath);

            try
            {
                strtemp = key2.GetValue(fieldName).ToString();
            }
            catch
            {
                strtemp = string.Empty;
            }
            if (key2 != null) key2.Close();

            return strtemp;
        }
        /// <summary>
        /// 设置DEC注册表默认值
        /// </summary>
        /// <param name="KeyName">注册表键名</param>
        /// <param name="KeyValue">注册表值</param>
        /// <returns></returns>
        public static bool SetDecKeyDefaultValue(string KeyName, string KeyValue)
        {
            RegistryKey key = Registry.LocalMachine;
            // The key is opened for writing and created if absent. Any failure, such as no write
            // access to HKEY_LOCAL_MACHINE, shows the exception text and returns false. The
            // finally block closes whichever key was obtained.
            RegistryKey key1 = key.OpenSubKey(@"Software\Renlera\报关行版\DEC", true);
            try
            {
                if (key1 == null) key1 = key.CreateSubKey(@"Software\Renlera\报关行版\DEC");
                key1.SetValue(KeyName, KeyValue);
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
            finally
            {
                if (key1 != null) key1.Close();
            }
        }

        /// <summary>
        /// 设置注册表的子键
        /// </summary>
        /// <param name="KeyName">注册表键名</param>
        /// <param name="keyPath">键名子键</param>
        /// <param name="KeyValue">键值</param>
        /// <returns></returns>
        public static bool SetKeyDefaultValue(string KeyName, string keyPath, string KeyValue)
        {
            RegistryKey key = Registry.LocalMachine;
            // Note the argument order (value name, then path, then value); keyPath is created when
            // it does not exist.
            RegistryKey key1 = key.OpenSubKey(keyPath, true);
            try
            {
                if (key1 == null) key1 = key.CreateSubKey(keyPath);
                key1.SetValue(KeyName, KeyValue);
                return true;
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
                return false;
            }
            finally
            {
                if (key1 != null) key1.Close();
            }
        }

        /// <summary>
        /// With flag true the box is editable, reachable by Tab and drawn in the window colour.
        /// With false it is read-only, skipped by Tab and drawn in the control colour.
        /// </summary>
        public static void Switch_Control(TextBox ctrl , bool flag)
        {
            ctrl.ReadOnly = !flag;
            ctrl.TabStop = flag;
            ctrl.BackColor = flag?SystemColors.Window:SystemColors.Control; 
        }

        /// <summary>
        /// 根据数据库中单据x类型数据的数据长度计算该长度的最大小数。
        /// </summary>
        /// <param name="intLength">整数长度</param>
        /// <param name="decLength">小数长度</param>
        /// <returns>x类型数据的最大值</returns>
        public static decimal MaxDecimal(int intLength,int decLength)
        {
            // The result is 10 to the power intLength, less one unit of the last decimal place.
            // For example, intLength 3 with decLength 2 gives 1000 - 0.01 = 999.99.
            string intMax="1";
            string decMax=decLength>0?"0.":"";
            decimal result;
            
            for(int i=0;i<intLength;i++)
                intMax+="0";
            // decLength digits after the point, ending in 1: decLength 2 gives "0.01". With
            // decLength 0 decMax is "1", so intLength 3 gives 999.
            for (int i=0;i<decLength-1;i++)
                decMax+="0";
            decMax+="1";

            try
            {
                // Digit counts too large for decimal make Parse fail, and the method then returns
                // 0.
                result=decimal.Parse(intMax)-decimal.Parse(decMax);
            }
            catch
            {
                result=0;
            }

            return result;
        }

        /// <summary>
        /// An empty errMsg means success; sign holds the result of SignData only when both key
        /// calls return 0.
        /// </summary>
        public static bool AddSign(string data , ref string sign , out string errMsg)
        {
            errMsg = string.Empty;
            sign = string.Empty;

            if (IKeyAPI.InitKey() != 0)
            {
                errMsg = "未插IKEY，是否已插入正确的IKEY";
            }
            else if (IKeyAPI.SignData(data , ref sign) != 0)
            {
                errMsg = "IKEY不匹配，是否已插入正确的IKEY";
            }
            // CloseKey runs on every path, including when InitKey failed.
            IKeyAPI.CloseKey();

            return errMsg == string.Empty;
        }

        /// <summary>
        /// 对于这张界面的控件数据和实体中数据的进行匹配
        /// 将view中的数据传递给entity
        /// </summary>
        /// <param name="Controls"></param>
        public static void View2Entity(Control.ControlCollection Controls , DataRow dataRow)
        {
            foreach(Control ctrl in Controls)
            {
                // By operator precedence this is (not scTextBox and not derived from it) or not
                // visible, so only visible scTextBox controls and their subclasses are handled.
                if(ctrl.GetType() != typeof(scTextBox) && 
                    ! ctrl.GetType().IsSubclassOf(typeof(scTextBox)) || 
                    !ctrl.Visible)continue;

                // Every handled control name needs at least seven characters, since Remove throws
                // otherwise and nothing catches it here. For example, "txtMainAmount" maps to
                // column AMOUNT.
                string strFieldName = ctrl.Name.Remove(0 , 7).ToUpper();

                string tmp = string.Empty;
                try
                {
                    // This read checks that the column exists; a control with no matching column
                    // is skipped.
                    tmp = dataRow[strFieldName].ToString();
                }
                catch
                {
                    continue;
                }

                if ( dataRow.Table.Columns[strFieldName].DataType == typeof(decimal))
                {
                    decimal decTmp = 0;
                    try
                    {
                        // The exact-type checks mean that a subclass of scCodeTextBox,
                        // scScaleTextBox or scDateTextBox falls through to Text. Empty or
                        // unparsable input stores DBNull, not 0.
                        if (ctrl.GetType() == typeof(scCodeTextBox))
                            decTmp = decimal.Parse(( (scCodeTextBox) ctrl ).Code);
                        else if (ctrl.GetType() == typeof(scScaleTextBox))
                            decTmp = decimal.Parse(((scScaleTextBox)ctrl).Value);
                        else if (ctrl.GetType() == typeof(scDateTextBox))
                            decTmp = decimal.Parse(((scDateTextBox)ctrl).Value);
                        else
                            decTmp = decimal.Parse(ctrl.Text);
                        dataRow[strFieldName] = decTmp;
                    }
                    catch
                    {
                        dataRow[strFieldName] = System.DBNull.Value;
                    }
                }
                else if (dataRow.Table.Columns[strFieldName].DataType == typeof(DateTime))
                {


                    // DateTime.Now is only the initial value; any parse failure stores DBNull.
                    DateTime dtTmp = DateTime.Now;
                    try
                    {
                        if (ctrl.GetType() == typeof(scCodeTextBox))
                            dtTmp = DateTime.Parse(((scCodeTextBox)ctrl).Code);
                        else if (ctrl.GetType() == typeof(scScaleTextBox))
                            dtTmp = DateTime.Parse(((scScaleTextBox)ctrl).Value);
                        else if (ctrl.GetType() == typeof(scDateTextBox))
                            dtTmp = DateTime.Parse(((scDateTextBox)ctrl).Value);
                        else
                            dtTmp = DateTime.Parse(ctrl.Text);
                        dataRow[strFieldName] = dtTmp;
                    }
                    catch
                    {
                        dataRow[strFieldName] = System.DBNull.Value;
                    }

                }
                else
                {
                    try
                    {
                        // For other column types, a failed conversion inside the DataRow (such as
                        // letters into an integer column) is caught and stores DBNull.
                        if (ctrl.GetType() == typeof(scCodeTextBox))
                            dataRow[strFieldName] = ((scCodeTextBox)ctrl).Code;
                        else if (ctrl.GetType() == typeof(scScaleTextBox))
                           dataRow[strFieldName] =((scScaleTextBox)ctrl).Value;
                        else if (ctrl.GetType() == typeof(scDateTextBox))
                            dataRow[strFieldName] =((scDateTextBox)ctrl).Value;
                        else
                            dataRow[strFieldName] = ctrl.Text;
                    }
                    catch
                    {
                        dataRow[strFieldName] = System.DBNull.Value;
                    }
   
                }
            }
        }

        /// <summary>
        /// 对于这张界面的控件数据和实体中数据的进行匹配
        /// 将实体中的数据传递给view
        /// </summary>
        /// <param name="Controls"></param>
        public static void Entity2View(Control.ControlCollection Controls , DataRow dataRow , ToolTip toolTip)
        {
            foreach(Control ctrl in Controls)
            {

                if(ctrl.GetType() != typeof(scTextBox) && 
                    !ctrl.GetType().IsSubclassOf(typeof(scTextBox)) || 
                    !ctrl.Visible)continue;

                string strFieldName = ctrl.Name.Remove(0 , 7).ToUpper();

                string tmp = string.Empty;
                try
                {
                    // A missing column or a DBNull value both give an empty string. Unlike
                    // View2Entity, the control is then cleared rather than skipped.
                    tmp = dataRow[strFieldName].ToString();
                }
                catch
                {
                    tmp = string.Empty;
                }
                if (ctrl.GetType() == typeof(scCodeTextBox))
                    ((scCodeTextBox)ctrl).Code = tmp;
                else if (ctrl.GetType() == typeof(scScaleTextBox))
                    ((scScaleTextBox)ctrl).Value = tmp;
                else if (ctrl.GetType() == typeof(scDateTextBox))
                    ((scDateTextBox)ctrl).Value = tmp;
                else
                    ctrl.Text = tmp;

                // The tooltip takes ctrl.Text after the assignment, so for Code or Value controls
                // it shows whatever text those setters leave.
                toolTip.SetToolTip(ctrl , ctrl.Text);
            }

        
        }

        /// <summary>
        /// 将科学计数法的数全部转化为固定格式
        /// 如 1.3422456e14  =>  134224560000000.0
        /// 并指定小数位数
        /// </summary>
        /// <param name="strIn"></param>
        /// <param name="decLength">指定小数位数</param>
        /// <returns></returns>
        public static string Str2FixNotation(string strIn , int decLength)
        {

            string strReturn = string.Empty;
            decimal m;
            int n;
            int eindex = -1;

            // Null, empty input and a negative decLength return the input unchanged.
            if (strIn == null || strIn == string.Empty ||
                decLength < 0) return strIn;

            // An uppercase E is looked for first; the first match found marks the mantissa and
            // exponent split.
            if (strIn.IndexOf('E') >= 0)
                eindex = strIn.IndexOf('E');
            else if (strIn.IndexOf('e') >= 0)
                eindex = strIn.IndexOf('e');

            // Input without an exponent comes back unchanged, and decLength is not applied to it.
            if (eindex >= 0)
            {
                // 获取< Before -e >
                if (eindex == 0)m = decimal.Parse("1.0");
                else
                {
                    try
                    {
                        m = decimal.Parse(strIn.Substring(0 , eindex));
                    }
                    catch
                    {
                        // A lone sign before the exponent, as in "-e3", stands for a mantissa of
                        // -1 or 1. Any other unparsable mantissa returns the input.
                        if (eindex == 1 && ((strIn[0] == '-') || (strIn[0] == '+')))
                        {
                            m = decimal.Parse("1.0");
                            if (strIn[0] == '-')m = decimal.Parse("-1.0");
                        }
                        else
                            return strIn;
                    }
                }

                try
                {
                    // int.Parse accepts a leading sign, so "1e+3" and "1e-3" both work; an
                    // unparsable exponent returns the input.
                    n = int.Parse(strIn.Substring(eindex + 1));
                }
                catch
                {
                    return strIn;
                }

                // The value is scaled by repeated multiplication or division by ten. Steps below
                // decimal precision round toward zero.
                if(n > 0)
                    for(int i = 1 ; i <= n ; i++)
                        m *= decimal.Parse("10.0");
                else
                    for(int i = 1 ; i <= Math.Abs(n) ; i++)
                        m /= decimal.Parse("10.0");

                                // The F format rounds to decLength places. Example: "1.5e2" with
                                // decLength 2 gives 150 and then "150.00".
                                strReturn = m.ToString("F" + decLength);

                // Trailing zeros are dropped only while a decimal point lies before the last zero.
                // "150.00" becomes "150.", while "150" (no point, decLength 0) keeps its integer
                // zeros.
                int px = strReturn.IndexOf('.');
                // 去掉后面的0, 以及精简小数点
                for(int j = strReturn.LastIndexOf('0') ; 
                    px >= 0 && px < j && strReturn[strReturn.Length - 1] == '0';
                    strReturn = strReturn.Substring(0 , strReturn.Length - 1) ,
                    px = strReturn.IndexOf('.') ,
                    j = strReturn.LastIndexOf('0'))
                {
                }
                
                // The bare point left after trimming is removed, so "150." becomes "150".
                if(strReturn[strReturn.Length - 1] == '.') 
                    strReturn = strReturn.Substring(0 , strReturn.Length - 1);

            }
            else strReturn = strIn;

            return strReturn;
        
        }

        /// <summary>
        /// 根据厂商代码转换为厂商名称（常用于填报关单时根据厂商代码生成厂商名称）
        /// </summary>
        /// <param name="strEntCode">厂商代码</param>
        /// <returns>厂商名称</returns>
        public static string ConvertEntCode2Name( string strEntCode )
        {
            // 根据商户海关代码找相应的商户名称
            string strEntName = CodeListSet.CLS.Code2Value(CodeLists.Merchant, strEntCode);

            // The cut is to 30 bytes of encoded text, not to 30 characters.
            return GetStringByLen(strEntName, 30);

        }

        /// <summary>
        /// 根据字符串和长度来获取字符串
        /// </summary>
        /// <param name="strInput">字符串</param>
        /// <param name="iLen">长度</param>
        /// <returns></returns>
        public static string GetStringByLen( string strInput , int iLen )
        {
            // Lengths are counted in bytes of code page 54936, where characters outside ASCII take
            // more than one byte.
            System.Text.Encoding encTmp = System.Text.Encoding.GetEncoding( 54936 );

            byte[] byteTmp = encTmp.GetBytes( strInput );

            // Input shorter than iLen is returned whole. Otherwise the first iLen bytes are
            // decoded, and a cut through a multi-byte character leaves a partial sequence that the
            // decoder replaces. For example, four two-byte characters cut at iLen 5 give two whole
            // characters plus one replaced byte.
            if( byteTmp.Length <= iLen ) iLen = byteTmp.Length;
            return encTmp.GetString( byteTmp , 0 , iLen );
        }
    }
}
