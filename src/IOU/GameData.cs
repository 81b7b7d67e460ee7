/*
 * Holds a tagged value that is an int, float, bool or string. Numbers and bools share one float
 * field, text has its own field, and the tag records which constructor was used. Implicit
 * conversions let plain C# values go into a DataContainer and come back out. Reading a value as
 * the wrong kind returns the other field's content: a number read as a string gives null, and a
 * string read as a number gives -1. Arithmetic and the int and float comparisons work only on the
 * float field.
 */
using System;
using IOU;
using UnityEngine;


namespace IOU
{

    [Serializable]
    public struct GameData : IEquatable<GameData>
    {

        [SerializeField] private float _value;
        [SerializeField] private string _text;
        [SerializeField] private DATA_TYPE _type;

        /// <summary>
        /// Text values set the number to -1, so reading a string as an int or float gives -1.
        /// </summary>
        private GameData(string value) { _value = -1.0f; this._text = value; _type = DATA_TYPE.STRING; }
        private GameData(int value) { _value = value; _type = DATA_TYPE.INT; _text = null; }
        /// <summary>
        /// Bools are stored as 1 or 0; the bool conversion tests for a value above zero.
        /// </summary>
        private GameData(bool value) { _value = value ? 1 : 0; _type = DATA_TYPE.BOOL; _text = null; }
        private GameData(float value) { _value = value; _type = DATA_TYPE.FLOAT; _text = null; }

        public DATA_TYPE Type { get { return _type; } }

        /// <summary>
        /// Compares text when either value is a string, otherwise floats within
        /// Mathf.Approximately.
        /// </summary>
        public bool Equals(GameData other)
        {
            // If either side is text, only the text fields are compared; "5" against the int 5
            // compares "5" with null, so they are not equal.
            if (other.Type == DATA_TYPE.STRING || _type == DATA_TYPE.STRING)
            {
                return other._text == _text;
            }
            // The tag is ignored here, so true, 1 and 1.0f are all equal to each other.
            return Mathf.Approximately(_value, other._value);
        }

        public override bool Equals(object other)
        {
            // Rejects null and any boxed type other than GameData before unboxing.
            if (other == null || other.GetType() != typeof(GameData))
            {
                return false;
            }

            return ((GameData)other).Equals(this);
        }

        public override int GetHashCode()
        {
            if (_type == DATA_TYPE.STRING)
            {
                return _text.GetHashCode();
            }
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            switch (_type)
            {
                case DATA_TYPE.NONE:
                    return "None";
                case DATA_TYPE.INT:
                    // Ints print truncated, and floats print with an "f" suffix, so 2.5 prints as
                    // "2.5f".
                    return String.Format("{0}", (int)_value);
                case DATA_TYPE.FLOAT:
                    return String.Format("{0}f", _value);
                case DATA_TYPE.BOOL:
                    return String.Format("{0}", (_value > 0 ? "true" : "false"));
                case DATA_TYPE.STRING:
                    return _text;
                default:
                    throw new Exception("Unsupported data type: " + _type);
            }
        }

        public static implicit operator GameData(int value) { return new GameData(value); }
        public static implicit operator GameData(bool value) { return new GameData(value); }
        public static implicit operator GameData(float value) { return new GameData(value); }
        public static implicit operator GameData(string value) { return new GameData(value); }

        public static implicit operator float(GameData data) { return data._value; }
        public static implicit operator string(GameData data) { return data._text; }
        public static implicit operator Int32(GameData data) { return (Int32)data._value; }
        /// <summary>
        /// True when the number is positive or the text is non-empty, so the string "false"
        /// converts to true.
        /// </summary>
        public static implicit operator bool(GameData data) { return data._value > 0.0f || !string.IsNullOrEmpty(data._text); }

        public static GameData operator +(GameData left, GameData right)
        {
            // The float sum picks the float constructor, so the result is tagged FLOAT even for
            // int + int: 1 + 2 prints as "3f". A string operand adds its -1.
            return new GameData(left._value + right._value);
        }
        public static GameData operator ++(GameData data)
        {
            // Like +, this gives a FLOAT-tagged result.
            return data + new GameData(1);
        }

        public static GameData operator -(GameData left, GameData right)
        {
            return new GameData(left._value - right._value);
        }
        public static GameData operator --(GameData data)
        {
            return data - new GameData(1);
        }
        public static bool operator ==(GameData left, int right)
        {
            // Truncates before comparing, so 2.9f == 2 is true.
            return (Int32)left._value == right;
        }
        public static bool operator !=(GameData left, int right)
        {
            return !(left == right);
        }
        public static bool operator ==(GameData left, float right)
        {
            return Mathf.Approximately(left._value, right);
        }
        public static bool operator !=(GameData left, float right)
        {
            return !(left == right);
        }
        public static bool operator ==(GameData left, GameData right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(GameData left, GameData right)
        {
            return !left.Equals(right);
        }

    }
}
