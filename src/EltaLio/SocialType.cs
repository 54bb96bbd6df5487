global using SocialType = EltaLio.SocialType;

namespace EltaLio
{
    /// <summary>
    /// The global using above lets every file name SocialType without the EltaLio namespace.
    /// </summary>
    public enum SocialType { GooglePlay, GameCenter, Facebook, Kakao }
}
