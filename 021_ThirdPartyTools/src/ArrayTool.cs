/*
 * Static helpers that reshape arrays and lists, pack small integer sequences into an int, split
 * numbers into decimal digits or bytes, parse hex text into a fixed 64-byte buffer, test a value
 * against two bounds given in either order, and subtract arrays element by element. The methods
 * share no state. RemoveRow and RemoveColumn both copy the surviving rows into jagged form and
 * rebuild the rectangle through CreateRectangularArray. IntToByteArray and SubtractTwoArray can
 * return null instead of throwing, and the int[] ArrayToInt overloads can reverse the caller's
 * array in place, so callers should check results and pass copies where order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;

namespace ThirdPartyTools
{
    public static class ArrayTool
    {
        /// <summary>
        /// Builds an n×2 object array from n pairs. Each key goes in column 0 and its value in
        /// column 1 of the same row, so list order becomes row order; an empty list gives a 0×2
        /// array.
        /// </summary>
        public static object[,] To2DArray(List<KeyValuePair<string, string>> DynamicArray)
        {
            var cnt = DynamicArray.Count();
            var OutputArray = new object[DynamicArray.Count, 2];            
            for (int i = 0; i < cnt; i++)
            {
                OutputArray[i, 0] = DynamicArray[i].Key;
                OutputArray[i, 1] = DynamicArray[i].Value;                
            }

            return OutputArray;
        }

        /// <summary>
        /// Converts a list<int> to a 2D array with specific dimensions.
        /// Example -> inputList = { 1, 2, 3, 4, 5, 6 } , then this becomes
        /// {
        /// 1, 2, 3, 
        /// 4, 5, 6 
        /// }, etc..
        /// </summary> 
        public static int[,] ConvertListTo2DArray(List<int> list, int cols, int rows)
        {            
            //throw if list doesnt match specified dimensions.
            if (list.Count != (rows * cols))
                throw new ArgumentException("List size does not match specified dimensions.");

            // The first dimension is sized by cols and the second by rows, so the result is
            // indexed [column, row].
            int[,] _2dArray = new int[cols, rows];
            // Enumerates positions in row-major order. For cols 3 and rows 2, (iy 0, ix 2) maps to
            // list index 2 and (iy 1, ix 0) maps to index 3.
            var matrix = from iy_ch in Enumerable.Range(0, rows)
                         from ix_ch in Enumerable.Range(0, cols)
                         select new { iy_ch, ix_ch, index = ((iy_ch * cols) + ix_ch) };

            foreach (var item in matrix)
            {
                // With list {1..6}, cols 3 and rows 2, this sets [0,0]=1, [2,0]=3, [0,1]=4 and
                // [2,1]=6; the row index is the second subscript.
                _2dArray[item.ix_ch, item.iy_ch] = list[item.index];
            }

            return _2dArray;
        }

        /// <summary>
        /// Transpose 1D Array
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this"></param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> Transpose<T>(this IEnumerable<IEnumerable<T>> @this)
        {
            // Nothing here runs until the result is enumerated, and each yielded inner sequence is
            // itself a lazy Select over the enumerator query.
            var enumerators = @this.Select(t => t.GetEnumerator())
                                   .Where(e => e.MoveNext());

            while (enumerators.Any())
            {
                yield return enumerators.Select(e => e.Current);
                enumerators = enumerators.Where(e => e.MoveNext());
            }
        }

        /// <summary>
        /// Transpose N*N Rectangle
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="matrix"></param>
        /// <returns></returns>
        public static T[,] TransposeMatrix<T>(T[,] matrix)
        {
            // Dimension 0 of the input becomes dimension 1 of the result, so non-square input
            // works too: a 2×3 matrix gives a 3×2 result with result[i, j] = matrix[j, i].
            int w = matrix.GetLength(0);
            int h = matrix.GetLength(1);

            var result = new T[h, w];

            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    result[i, j] = matrix[j, i];
                }
            }
            return result;
        }

        /// <summary>
        /// 2D Array 刪除指定Row
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array2d"></param>
        /// <param name="RowToRemove"></param>
        /// <returns></returns>
        public static T[,] RemoveRow<T>(T[,] array2d, int RowToRemove)
        {
            // Keeps every first-dimension index except RowToRemove and copies each kept row into
            // its own array. An index outside the array removes nothing, so the result is a copy.
            return CreateRectangularArray<T>(Enumerable.Range(0, array2d.GetLength(0))
                                     .Where(col => col != RowToRemove)
                                     .Select(i => Enumerable.Range(0, array2d.GetLength(1)).Select(x => array2d[i, x]).ToArray())
                                     .ToList());
        }

        /// <summary>
        /// 2D Array 刪除指定Column
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array2d"></param>
        /// <param name="ColToRemove"></param>
        /// <returns></returns>
        public static T[,] RemoveColumn<T>(T[,] array2d, int ColToRemove)
        {
            // Every row is kept, but the ColToRemove position is skipped within each row. Removing
            // the only column gives rows of length 0, and so an n×0 result.
            return CreateRectangularArray<T>(Enumerable.Range(0, array2d.GetLength(0))
                                      .Select(i => Enumerable.Range(0, array2d.GetLength(1)).Where(col => col != ColToRemove).Select(x => array2d[i, x]).ToArray())
                                      .ToList());
        }

        /// <summary>
        /// 轉換成2维数组(N * N Rectangle)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="arrays"></param>
        /// <returns></returns>
        private static T[,] CreateRectangularArray<T>(IList<T[]> arrays)
        {
            // The first row fixes the width that every later row must match. An empty list makes
            // this index throw before any array is built, which is what happens when RemoveRow
            // removes the only row.
            int minorLength = arrays[0].Length;
            T[,] ret = new T[arrays.Count, minorLength];
            for (int i = 0; i < arrays.Count; i++)
            {
                var array = arrays[i];
                if (array.Length != minorLength)
                {
                    throw new ArgumentException("All arrays must be the same length");
                }
                for (int j = 0; j < minorLength; j++)
                {
                    ret[i, j] = array[j];
                }
            }
            return ret;
        }

        /// <summary>
        /// 1D array to int from left bit.
        /// </summary>
        /// <param name="inArray"></param>
        /// <returns></returns>
        public static int ArrayToInt(List<int> inArray)
        {
            // ToArray hands over a copy, so the in-place reversal inside the int[] overload leaves
            // the list unchanged.
            return ArrayToInt(inArray.ToArray());
        }
        public static int ArrayToInt(List<int> inArray, bool bReverse)
        {
            return ArrayToInt(inArray.ToArray(), bReverse);
        }
        public static int ArrayToInt(int[] inArray)
        {
            int output = 0;
            int offset = 0;
            // Reverses the caller's array in place so that the first element ends up most
            // significant: {1, 2} becomes {2, 1} and gives 2 | (1 << 8) = 258.
            System.Array.Reverse(inArray);

            foreach (int b in inArray)
            {
                // Each element takes an 8-bit slot, and values above 255 spill into the next slot.
                // C# masks int shift counts to 5 bits, so a fifth element shifts by 0 again.
                output |= b << offset;
                offset += 8;
            }
            return output;
        }
        public static int ArrayToInt(int[] inArray, bool bReverse)
        {
            int output = 0;
            int offset = 0;

            // The array is reversed in place only when bReverse is true. Otherwise the first
            // element is least significant, so {1, 2} gives 1 | (2 << 8) = 513.
            if (bReverse == true)
            {            
                System.Array.Reverse(inArray);
            }

            foreach (int b in inArray)
            {
                output |= b << offset;
                offset += 8;
            }
            return output;
        }

        /// <summary>
        /// 10進位整數轉換成1D Array
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public static int[] IntToDecArray(int n)
        {
            // Zero needs its own case because the loop below would produce an empty array; new
            // int[1] holds a single 0.
            if (n == 0)
            {
                int[] zeroArray = new int[1];
                return zeroArray;
            }
            else
            {
                List<int> dreturn = new List<int>();
                while (n != 0)
                {
                    // Digits come out least significant first: 1203 adds 3, 0, 2, 1, and the
                    // reversal below yields {1, 2, 0, 3}. A negative n gives negative digits
                    // because % keeps the dividend's sign, so -12 yields {-1, -2}.
                    dreturn.Add(n % 10);

                    n = n / 10;
                }
                int[] returnArray = dreturn.ToArray();
                System.Array.Reverse(returnArray);
                return returnArray;
            }
        }

        /// <summary>
        /// 尋找is little endian or when would big endian or little endian be used?
        /// http://stackoverflow.com/questions/2407810/how-do-you-know-whether-to-use-bitconverters-tobyte-little-endian-method
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public static byte[] IntToByteArray(object intValue)
        {
            byte[] bytes = null;

            // Dispatches on the simple name of the runtime type, so the boxed value must be
            // exactly one of these types. An int boxed as object matches Int32, while a decimal or
            // string falls to default.
            switch (intValue.GetType().Name)
            {
                case "Boolean":
                    bytes = BitConverter.GetBytes((bool)intValue);
                    break;
                case "Byte":
                    bytes = new byte[1] { (byte)intValue };
                    break;
                case "UInt16":
                    bytes = BitConverter.GetBytes((UInt16)intValue);
                    break;
                case "Char":
                    bytes = BitConverter.GetBytes((char)intValue);
                    break;
                case "Int16":
                    bytes = BitConverter.GetBytes((Int16)intValue);
                    break;
                case "Single":
                    bytes = BitConverter.GetBytes((float)intValue);
                    break;
                case "Int32":
                    bytes = BitConverter.GetBytes((Int32)intValue);
                    break;
                case "UInt32":
                    bytes = BitConverter.GetBytes((UInt32)intValue);
                    break;
                case "Double":
                    bytes = BitConverter.GetBytes((double)intValue);
                    break;
                case "Int64":
                    bytes = BitConverter.GetBytes((Int64)intValue);
                    break;
                case "UInt64":
                    bytes = BitConverter.GetBytes((UInt64)intValue);
                    break;
                default:
                    bytes = null;
                    break;
            }

            // BitConverter yields bytes in host order, and reversing them on big-endian hosts
            // makes this overload return little-endian bytes everywhere. An unmatched type leaves
            // bytes null, which is returned as is on little-endian hosts.
            if (!BitConverter.IsLittleEndian)
            {
                System.Array.Reverse(bytes);
            }
            return bytes;
        }
        public static byte[] IntToByteArray(object intValue, bool IsLittleEndian)
        {
            byte[] bytes = null;

            switch (intValue.GetType().Name)
            {
                case "Boolean":
                    bytes = BitConverter.GetBytes((bool)intValue);
                    break;
                case "Byte":
                    bytes = new byte[1] { (byte)intValue };
                    break;
                case "UInt16":
                    bytes = BitConverter.GetBytes((UInt16)intValue);
                    break;
                case "Char":
                    bytes = BitConverter.GetBytes((char)intValue);
                    break;
                case "Int16":
                    bytes = BitConverter.GetBytes((Int16)intValue);
                    break;
                case "Single":
                    bytes = BitConverter.GetBytes((float)intValue);
                    break;
                case "Int32":
                    bytes = BitConverter.GetBytes((Int32)intValue);
                    break;
                case "UInt32":
                    bytes = BitConverter.GetBytes((UInt32)intValue);
                    break;
                case "Double":
                    bytes = BitConverter.GetBytes((double)intValue);
                    break;
                case "Int64":
                    bytes = BitConverter.GetBytes((Int64)intValue);
                    break;
                case "UInt64":
                    bytes = BitConverter.GetBytes((UInt64)intValue);
                    break;
                default:
                    bytes = null;
                    break;
            }

            // The flag is not compared with the host order: false reverses whatever BitConverter
            // produced, so on a little-endian host Int32 1 becomes {0, 0, 0, 1}.
            if (IsLittleEndian == false)
            {
                System.Array.Reverse(bytes);
            }

            return bytes;
        }

        public static byte[] StringToByteArray(string hex)
        {
            // The buffer is always 64 bytes. When the start of hex does not look like two hex
            // groups, the zero-filled buffer is returned unchanged.
            byte[] data_buf = new byte[64];
            // Requires one or two hex digits, optional whitespace, then one or two more hex digits
            // at the start of the string, so a lone value such as "A" fails.
            var test = System.Text.RegularExpressions.Regex.Match(hex, @"^([0-9a-fA-F]{1,2})(\s{0,10})([0-9a-fA-F]{1,2})(\s{0,10})");

            if (test.Success)
            {
                // The regex checks only the start of the string, while this reads fixed pairs from
                // position 0 once whitespace is removed. "1A2B" gives {0x1A, 0x2B, 0, ...}. An
                // odd length makes Substring throw, and more than 64 result bytes make BlockCopy
                // throw.
                string digits = System.Text.RegularExpressions.Regex.Replace(hex, @"\s", "");
                byte[] result = Enumerable.Range(0, digits.Length)
                    .Where(x => x % 2 == 0)
                    .Select(x => Convert.ToByte(digits.Substring(x, 2), 16))
                    .ToArray();

               
                System.Buffer.BlockCopy(result, 0, data_buf, 0, result.Length);
            }
            return data_buf;
        }

        /// <summary>
        /// Bounds are inclusive and may come in either order. With Max 20 and Min 10, the first
        /// branch accepts 10 to 20; with Max 10 and Min 20, the second branch accepts the same 10
        /// to 20. Equal bounds take the second branch and accept only that value.
        /// </summary>
        public static bool NumberInRange(this int inNumber, int Max_Limit, int Min_Limit)
        {
            if (Max_Limit > Min_Limit)   // one sequence   (ave - 253) - (ave + 272)
            {
                if (inNumber > (Max_Limit) || inNumber < (Min_Limit))
                {
                    return false;
                }

                return true;
            }

            // one sequence (ave + 272) - (ave - 253)
            if (inNumber > (Min_Limit) || inNumber < (Max_Limit))
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// Applies the same rule as the int overload to uint values, but this overload is not an
        /// extension method.
        /// </summary>
        public static bool NumberInRange(uint inNumber, uint Max_Limit, uint Min_Limit)
        {

            if (Max_Limit > Min_Limit)   // one sequence   (ave - 253) - (ave + 272)
            {
                if (inNumber > (Max_Limit) || inNumber < (Min_Limit))
                {
                    return false;
                }

                return true;
            }

            // one sequence (ave + 272) - (ave - 253)
            if (inNumber > (Min_Limit) || inNumber < (Max_Limit))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Arr1[] - Arr2[]
        /// </summary>
        /// <param name="Arr1"></param>
        /// <param name="Arr2"></param>
        /// <param name="bAbs"></param>
        /// <returns></returns>
        public static Int16[] SubtractTwoArray(Int16[] Arr1, Int16[] Arr2, bool bAbs)
        {
            // Mismatched lengths return null instead of throwing. Equal lengths, including two
            // empty arrays, give the elementwise difference.
            if (Arr1.Length != Arr2.Length)
                return null;

            if (bAbs)
            {
                // The subtraction happens in int and is then narrowed. In an unchecked context,
                // 30000 - (-30000) = 60000 becomes -5536.
                return Arr1.Zip(Arr2, (a, b) => Math.Abs(a - b)).Select(x => (Int16)x).ToArray();
            }
            else
            {
                return Arr1.Zip(Arr2, (a, b) => (a - b)).Select(x => (Int16)x).ToArray();
            }
        }
        public static int[] SubtractTwoArray(int[] Arr1, int[] Arr2, bool bAbs)
        {
            if (Arr1.Length != Arr2.Length)
                return null;

            if (bAbs)
            {
                // Here the int subtraction itself can wrap, and Math.Abs throws OverflowException
                // when a difference is int.MinValue.
                return Arr1.Zip(Arr2, (a, b) => Math.Abs(a - b)).ToArray();
            }
            else
            {
                return Arr1.Zip(Arr2, (a, b) => (a - b)).ToArray();
            }
        }
    }
}
