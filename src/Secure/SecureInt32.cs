/*
 * Stores an integer as a random part plus a remainder, so the plain number never sits in one
 * field, and rebuilds it by addition on every read. Every write, including each arithmetic
 * operator's result, draws a fresh random split. Implicit conversions let it mix with int, and the
 * comparison operators take an int or float on the right.
 */
using System;
using UnityEngine;

namespace Secure
{
    /// <summary>
    /// Обертка для целочислинных значений, чтобы они были не взламываемы с помощью файловых менеджеров - модифицирующих,
    /// например, файл настроек игры.
    /// </summary>
    public class SecureInt32
    {
        int randPart_0;
        int realPart_1;

        public SecureInt32(int value)
        {
            this.value = value;
        }

        int value
        {
            get
            {
                return realPart_1 + randPart_0;
            }
            set
            {
                // Range with int bounds excludes the upper bound, so the random part never equals
                // Int32.MaxValue.
                randPart_0 = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
                // The subtraction may wrap past the int limits, but the addition in the getter
                // wraps back. For example, 5 minus a random part of -2,147,483,000 overflows, yet
                // adding the two again gives 5.
                realPart_1 = value - randPart_0;
            }
        }

        public override bool Equals(object obj)
        {
            //Преобразовывать объект из c# типа к SecureInt32 не нужно, так как неявные (с потерей точности, либо без нее) преобразования предоставляются средствами языка при перегрузке оператора implicit.

            if (obj is Int32)
                return value == (int)obj;

            // A boxed int is compared directly above. Here another wrapper is compared by its
            // rebuilt value, and any other type counts as unequal.
            if (obj is SecureInt32)
                return value == ((SecureInt32)obj).value;

            return false;
        }

        public override int GetHashCode()
        {
 	         return base.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public static implicit operator SecureInt32(int value)
        {
            return new SecureInt32(value);
        }

        public static implicit operator int(SecureInt32 secVal)
        {
            return secVal.value;
        }

        public static SecureInt32 operator +(SecureInt32 first, SecureInt32 second)
        {
            // Sums the rebuilt values, and the new instance gets its own random split. Int
            // overflow wraps as in ordinary int addition.
            return new SecureInt32(first.value + second.value);
        }

        public static SecureInt32 operator -(SecureInt32 first, SecureInt32 second)
        {
            return new SecureInt32(first.value - second.value);
        }

        /// <summary>
        /// Returns a new instance rather than changing the operand, so x-- rebinds the variable to
        /// the new object.
        /// </summary>
        public static SecureInt32 operator --(SecureInt32 first)
        {
            return new SecureInt32(first.value - 1);
        }

        public static SecureInt32 operator ++(SecureInt32 first)
        {
            return new SecureInt32(first.value + 1);
        }

        public static bool operator <(SecureInt32 s1, int s2)
        {
            return s1.value < s2;
        }

        public static bool operator >(SecureInt32 s1, int s2)
        {
            return s1.value > s2;
        }

        public static bool operator ==(SecureInt32 s1, int s2)
        {
            return s1.value == s2;
        }

        public static bool operator !=(SecureInt32 s1, int s2)
        {
            return s1.value != s2 ? true : false;
        }

        public static bool operator >=(SecureInt32 s1, int s2)
        {
            return s1.value >= s2;
        }

        public static bool operator <=(SecureInt32 s1, int s2)
        {
            return s1.value <= s2;
        }

        /// <summary>
        /// The stored int is converted to float for these comparisons.
        /// </summary>
        public static bool operator >=(SecureInt32 s1, float s2)
        {
            return s1.value >= s2;
        }

        public static bool operator <=(SecureInt32 s1, float s2)
        {
            return s1.value <= s2;
        }

        public static bool operator ==(SecureInt32 s1, float s2)
        {
            return s1.value == s2;
        }

        public static bool operator !=(SecureInt32 s1, float s2)
        {
            return s1.value == s2 ? false : true;
        }
}
}
