namespace welneza
{
    /// <summary>
    /// Empreinte SHA-1 utilisee pour la clef des scores
    /// </summary>
    public abstract class SHA1
    {
        public abstract byte[] ComputeHash(byte[] buffer);
    }

    /// <summary>
    /// SHA-1 du framework
    /// </summary>
    public class SHA1CryptoServiceProvider : SHA1
    {
        public override byte[] ComputeHash(byte[] buffer)
        {
            using (System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create())
            {
                return sha1.ComputeHash(buffer);
            }
        }
    }
}
