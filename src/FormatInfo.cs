using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Turns objects into text by a format. A null or empty format is "G". A format holding
    /// "{0:code}" is a template: each such code is replaced by the object formatted with that
    /// code, the rest of the text is kept, and a part in square brackets is dropped, brackets and
    /// all, when every code in it came out empty, so "{0:lf}:[ {0:d}]" gives "Birth" plus ": " and
    /// the date only where there is a date. Any other format is one code: the subclasses resolve
    /// theirs in InnerFormat, and a code none resolves goes to the custom formatter's ReplaceTerm.
    /// PostFormat then runs once on the whole text. Where GetCacheKey gives a key, the text is kept
    /// under that key and the format until FlushCache.
    /// </summary>
    public class FormatInfo
    {
        private static readonly Dictionary<Type, FormatInfo> s_defaults = new Dictionary<Type, FormatInfo>();
        private static readonly Regex s_templatePart = new Regex(@"\[([^\[\]]*)\]|\{0:([^{}]*)\}", RegexOptions.Compiled);
        private static readonly Regex s_code = new Regex(@"\{0:([^{}]*)\}", RegexOptions.Compiled);

        private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();

        /// <summary>
        /// Resolves the codes that no subclass resolves; by default they give nothing.
        /// </summary>
        protected class CustomFormatter
        {
            public virtual string ReplaceTerm(string term)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The formatter shared by every argument of type TArg, made on first use.
        /// </summary>
        protected static TInfo GetDefault<TArg, TInfo>() where TInfo : FormatInfo, new()
        {
            lock (s_defaults)
            {
                FormatInfo info;
                if (!s_defaults.TryGetValue(typeof(TArg), out info))
                {
                    info = new TInfo();
                    s_defaults.Add(typeof(TArg), info);
                }
                return (TInfo)info;
            }
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format))
                format = "G";

            string key = GetCacheKey(arg);
            if (key != null)
                key = key + "\0" + format;

            string text;
            lock (_cache)
            {
                if (key != null && _cache.TryGetValue(key, out text))
                    return text;
            }

            text = PostFormat(InnerFormat(format, arg, formatProvider) ?? string.Empty);

            if (key != null)
            {
                lock (_cache)
                    _cache[key] = text;
            }
            return text;
        }

        public void FlushCache()
        {
            lock (_cache)
                _cache.Clear();
        }

        /// <summary>
        /// The key the text of obj is kept under, or null to keep none.
        /// </summary>
        protected virtual string GetCacheKey(object obj)
        {
            return null;
        }

        protected virtual string InnerFormat(string format, object arg, IFormatProvider formatProvider)
        {
            if (!s_code.IsMatch(format))
                return GetCustomFormatter(arg).ReplaceTerm(format);

            return s_templatePart.Replace(format, delegate (Match part)
            {
                if (part.Groups[2].Success)
                    return InnerFormat(part.Groups[2].Value, arg, formatProvider);

                bool filled = false;
                string text = s_code.Replace(part.Groups[1].Value, delegate (Match code)
                {
                    string value = InnerFormat(code.Groups[1].Value, arg, formatProvider);
                    filled |= !string.IsNullOrEmpty(value);
                    return value;
                });
                return filled ? text : string.Empty;
            });
        }

        protected virtual string PostFormat(string s)
        {
            return s;
        }

        protected virtual CustomFormatter GetCustomFormatter(object arg)
        {
            return new CustomFormatter();
        }
    }
}
