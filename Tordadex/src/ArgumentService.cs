/*
 * Turns command-line arguments into a dictionary. An argument that starts with '/' or '-' is split
 * into a name and a value at ':'. Every other argument is stored in order under a generated key:
 * untitled_00, untitled_01 and so on.
 */
using System;
using System.Collections.Generic;

namespace Tordadex
{
    /// <summary>
    /// 引数に関する操作のためのサービスクラスです。
    /// </summary>
    public static class ArgumentService
    {
        /// <summary>
        /// "/"又は"-"で始まる引数とそれ以外の引数との２種類を持つ文字列の配列をDictionaryに変換します。
        /// </summary>
        /// <param name="args">変換する文字列配列</param>
        public static Dictionary<string, string> Convert(string[] args)
        {
            Dictionary<string, string> ret = new Dictionary<string, string>();

            //引数名がない場合の引数名インデックスカウンタ
            int noNameArgNameIndexCounter = 0;

            for (int i = 0; i < args.Length; i++)
            {
                //"/"又は"-"検出
                string taggedArg = args[i];

                // An empty argument string has no first character and becomes an unnamed argument.
                if (taggedArg.Length != 0 && (taggedArg[0] == '/' || taggedArg[0] == '-'))
                {
                    //先頭の記号を取り除く
                    string[] taggedArgS = taggedArg.Split(':');
                    
                    // Drops only the single leading '/' or '-'; for example "-out:a:b" gives the
                    // name "out".
                    string argName = taggedArgS[0].Substring(1);
                    
                    string argValue = "";
                    // Rejoins every part after the first with ':', so "/path:C:\x" keeps the value
                    // "C:\x". With no ':' the value is the empty string.
                    for (int j = 1; j < taggedArgS.Length; j++)
                    {
                        if (j > 1)
                        {
                            argValue += ":";
                        }
                        argValue += taggedArgS[j];
                    }

                    //Dictionary内に格納
                    ret[argName] = argValue;
                }
                else
                {
                    //引数名を生成
                    string argName = String.Format("untitled_{0:00}", noNameArgNameIndexCounter);

                    //引数の値を代入
                    string argValue = taggedArg;

                    // Generated keys differ from each other, so unnamed arguments never overwrite
                    // one another. A repeated named option keeps the last value given. The "00"
                    // format pads to two digits, so the 101st unnamed argument becomes
                    // untitled_100.
                    ret[argName] = argValue;
                    noNameArgNameIndexCounter++;
                }
            }

            return ret;
        }
    }
}
