// Stand-in for the few UnityEngine types that the publisher uses. Unity is an engine and is not
// rebuilt here; AndroidJavaObject holds a .NET object from this assembly in place of the Java one.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// RGBA の色 (各成分 0.0 - 1.0)。
    /// </summary>
    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }

    /// <summary>
    /// RGBA の色 (各成分 0 - 255)。
    /// </summary>
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        /// <summary>
        /// 各成分を 255 で割って Color に変換する。
        /// </summary>
        public static implicit operator Color(Color32 c)
        {
            return new Color() { r = c.r / 255f, g = c.g / 255f, b = c.b / 255f, a = c.a / 255f };
        }
    }

    /// <summary>
    /// 位置と大きさで表す矩形。
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;
    }

    /// <summary>
    /// テクスチャ。ここでは大きさだけを保持する。
    /// </summary>
    public class Texture2D
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }

    /// <summary>
    /// ログ出力。
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// 警告を標準エラーに書き出す。
        /// </summary>
        public static void LogWarning(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>
    /// Java オブジェクトへのブリッジ。ここでは Java オブジェクトの代わりに .NET オブジェクトを保持し、
    /// 呼び出しをリフレクションで渡す。
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private object target;

        /// <summary>
        /// このアセンブリから className の完全名のクラスを生成する。
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            this.target = Activator.CreateInstance(typeof(AndroidJavaObject).Assembly.GetType(className, true), args);
        }

        private AndroidJavaObject(object target)
        {
            this.target = target;
        }

        /// <summary>
        /// 戻り値のないメソッドを呼び出す。
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            invoke(methodName, args);
        }

        /// <summary>
        /// メソッドを呼び出し、戻り値を返す。AndroidJavaObject を求めると戻り値を包んで返す。
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            object result = invoke(methodName, args);
            if(typeof(T) == typeof(AndroidJavaObject))
            {
                result = new AndroidJavaObject(result);
            }
            return (T)result;
        }

        /// <summary>
        /// public フィールドの値を読む。
        /// </summary>
        public T Get<T>(string fieldName)
        {
            return (T)this.target.GetType().GetField(fieldName).GetValue(this.target);
        }

        /// <summary>
        /// Java オブジェクトへの参照を手放す。
        /// </summary>
        public void Dispose()
        {
            this.target = null;
        }

        private object invoke(string methodName, object[] args)
        {
            Type[] types = Array.ConvertAll(args, arg => arg.GetType());
            MethodInfo method = this.target.GetType().GetMethod(methodName, types);
            return method.Invoke(this.target, args);
        }
    }
}
