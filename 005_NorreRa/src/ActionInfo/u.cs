/*
 * Each method is static, takes no parameters and returns HiddenText.Of() called with no argument,
 * so C# fills in the calling method's name. The class has no fields or shared state, and no method
 * calls another. Calls can therefore come in any order, and the same string comes back on every
 * call.
 */
namespace NorreRa.ActionInfo
{
    /// <summary>
    /// STAND-IN for the product's hidden string table (NorreRa.ActionInfo.u). Its contents are not
    /// in this repository: every member returns its own name ("mb" for mb()) and nothing else.
    /// </summary>
    public static class u
    {
        /// <summary>
        /// No argument is passed, so C# supplies "hq" as the CallerMemberName value and the method
        /// returns "hq". Passing any argument would replace that name, and passing null would
        /// return null.
        /// </summary>
        public static string hq() { return HiddenText.Of(); }
        public static string hr() { return HiddenText.Of(); }
        public static string ie() { return HiddenText.Of(); }
        public static string ig() { return HiddenText.Of(); }
        public static string ih() { return HiddenText.Of(); }
        public static string ii() { return HiddenText.Of(); }
        public static string ij() { return HiddenText.Of(); }
        public static string ik() { return HiddenText.Of(); }
        public static string il() { return HiddenText.Of(); }
        public static string im() { return HiddenText.Of(); }
        public static string io() { return HiddenText.Of(); }
        public static string ip() { return HiddenText.Of(); }
        public static string iq() { return HiddenText.Of(); }
        public static string @is() { return HiddenText.Of(); }
        public static string it() { return HiddenText.Of(); }
        public static string iu() { return HiddenText.Of(); }
        public static string iv() { return HiddenText.Of(); }
        public static string iw() { return HiddenText.Of(); }
        public static string ix() { return HiddenText.Of(); }
        public static string iy() { return HiddenText.Of(); }
        public static string jh() { return HiddenText.Of(); }
        public static string ji() { return HiddenText.Of(); }
        public static string jj() { return HiddenText.Of(); }
        public static string jr() { return HiddenText.Of(); }
        public static string js() { return HiddenText.Of(); }
        public static string jt() { return HiddenText.Of(); }
        public static string ju() { return HiddenText.Of(); }
        /// <summary>
        /// Because each result is the method's own name, renaming a method changes the string it
        /// returns, and any stored or compared copy of the old string will no longer match.
        /// </summary>
        public static string kb() { return HiddenText.Of(); }
        public static string kc() { return HiddenText.Of(); }
        public static string kd() { return HiddenText.Of(); }
        public static string ke() { return HiddenText.Of(); }
        public static string kf() { return HiddenText.Of(); }
        public static string kg() { return HiddenText.Of(); }
        public static string kh() { return HiddenText.Of(); }
        public static string ki() { return HiddenText.Of(); }
        public static string kj() { return HiddenText.Of(); }
        public static string kk() { return HiddenText.Of(); }
        public static string kl() { return HiddenText.Of(); }
        public static string km() { return HiddenText.Of(); }
        public static string kn() { return HiddenText.Of(); }
        public static string ko() { return HiddenText.Of(); }
        public static string kp() { return HiddenText.Of(); }
        public static string kq() { return HiddenText.Of(); }
        public static string kr() { return HiddenText.Of(); }
        public static string ks() { return HiddenText.Of(); }
        public static string kt() { return HiddenText.Of(); }
        public static string ku() { return HiddenText.Of(); }
        public static string kv() { return HiddenText.Of(); }
        public static string kw() { return HiddenText.Of(); }
        public static string kx() { return HiddenText.Of(); }
        public static string ky() { return HiddenText.Of(); }
        public static string kz() { return HiddenText.Of(); }
        /// <summary>
        /// Methods with distinct names give distinct results, so la() returns "la" and lb() returns
        /// "lb". Two methods here cannot return the same text, because C# does not allow two
        /// parameterless methods with one name in a class.
        /// </summary>
        public static string la() { return HiddenText.Of(); }
        public static string lb() { return HiddenText.Of(); }
        public static string lc() { return HiddenText.Of(); }
        public static string ld() { return HiddenText.Of(); }
        public static string le() { return HiddenText.Of(); }
        public static string lf() { return HiddenText.Of(); }
        public static string lg() { return HiddenText.Of(); }
        public static string lh() { return HiddenText.Of(); }
        public static string li() { return HiddenText.Of(); }
        public static string lj() { return HiddenText.Of(); }
        public static string lk() { return HiddenText.Of(); }
        public static string ll() { return HiddenText.Of(); }
        public static string lm() { return HiddenText.Of(); }
        public static string ln() { return HiddenText.Of(); }
        public static string lo() { return HiddenText.Of(); }
        public static string lp() { return HiddenText.Of(); }
        public static string lq() { return HiddenText.Of(); }
        public static string lr() { return HiddenText.Of(); }
        public static string lt() { return HiddenText.Of(); }
        public static string lz() { return HiddenText.Of(); }
        public static string mb() { return HiddenText.Of(); }
        public static string mc() { return HiddenText.Of(); }
        public static string md() { return HiddenText.Of(); }
        public static string me() { return HiddenText.Of(); }
        public static string mf() { return HiddenText.Of(); }
        public static string mg() { return HiddenText.Of(); }
        public static string mh() { return HiddenText.Of(); }
        public static string mi() { return HiddenText.Of(); }
        public static string mj() { return HiddenText.Of(); }
        public static string mk() { return HiddenText.Of(); }
        public static string ml() { return HiddenText.Of(); }
        public static string mm() { return HiddenText.Of(); }
        public static string mn() { return HiddenText.Of(); }
        public static string mo() { return HiddenText.Of(); }
        public static string mp() { return HiddenText.Of(); }
        public static string mq() { return HiddenText.Of(); }
        public static string mr() { return HiddenText.Of(); }
        public static string ms() { return HiddenText.Of(); }
        public static string mt() { return HiddenText.Of(); }
        public static string mu() { return HiddenText.Of(); }
        public static string mv() { return HiddenText.Of(); }
        /// <summary>
        /// Each method calls HiddenText.Of directly. If a call went through another helper, the
        /// result would be that helper's name.
        /// </summary>
        public static string mw() { return HiddenText.Of(); }
    }
}
