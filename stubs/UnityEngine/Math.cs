// A stand-in for Unity's engine: the math types the game's scripts use, computed for real.
using System;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float _x, float _y)
        {
            x = _x;
            y = _y;
        }

        public static Vector2 zero { get { return new Vector2(0f, 0f); } }

        public static Vector2 operator +(Vector2 _a, Vector2 _b) { return new Vector2(_a.x + _b.x, _a.y + _b.y); }
        public static Vector2 operator -(Vector2 _a, Vector2 _b) { return new Vector2(_a.x - _b.x, _a.y - _b.y); }
        public static Vector2 operator *(Vector2 _a, float _d) { return new Vector2(_a.x * _d, _a.y * _d); }
        public static bool operator ==(Vector2 _a, Vector2 _b) { return _a.x == _b.x && _a.y == _b.y; }
        public static bool operator !=(Vector2 _a, Vector2 _b) { return !(_a == _b); }

        public static implicit operator Vector3(Vector2 _v) { return new Vector3(_v.x, _v.y, 0f); }
        public static implicit operator Vector2(Vector3 _v) { return new Vector2(_v.x, _v.y); }

        public static float Distance(Vector2 _a, Vector2 _b)
        {
            return Length(_a - _b);
        }

        public static Vector2 Lerp(Vector2 _a, Vector2 _b, float _t)
        {
            return _a + (_b - _a) * Mathf.Clamp(_t, 0f, 1f);
        }

        public static Vector2 ClampMagnitude(Vector2 _vector, float _maxLength)
        {
            float length = Length(_vector);
            return length > _maxLength ? _vector * (_maxLength / length) : _vector;
        }

        private static float Length(Vector2 _v)
        {
            return (float)Math.Sqrt(_v.x * _v.x + _v.y * _v.y);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float _x, float _y, float _z)
        {
            x = _x;
            y = _y;
            z = _z;
        }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

        public static Vector3 operator *(Vector3 _a, float _d) { return new Vector3(_a.x * _d, _a.y * _d, _a.z * _d); }
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        public bool Contains(Vector2 _point)
        {
            return _point.x >= x && _point.x < x + width && _point.y >= y && _point.y < y + height;
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float _r, float _g, float _b, float _a)
        {
            r = _r;
            g = _g;
            b = _b;
            a = _a;
        }
    }

    public static class Mathf
    {
        public static float Abs(float _f) { return Math.Abs(_f); }
        public static float Max(float _a, float _b) { return Math.Max(_a, _b); }
        public static float Clamp(float _value, float _min, float _max) { return _value < _min ? _min : _value > _max ? _max : _value; }
    }
}
