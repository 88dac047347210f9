using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using System.Windows.Forms;


namespace Heteroptera.Components.Utilities.C_Misc
{
    /// <summary>
    /// Encrypts or decrypts text in one of three modes: Global, Internal or Signature.
    /// </summary>
    public class Encrypt1Decrypt : Heteroptera_Component
    {
        /// <summary>
        /// Encrypt and Decrypt share this fixed IV. Changing it makes every earlier output
        /// undecryptable.
        /// </summary>
        private static readonly byte[] InitVectorBytes = Encoding.ASCII.GetBytes("tu89geji340t89u2");
        /// <summary>
        /// Key length in bytes, so the key is 256 bits.
        /// </summary>
        private const int Keysize = 32;
        /// <summary>
        /// Indexed by the stored "referenceAll" value, so the order must stay 0 Global, 1 Internal,
        /// 2 Signature.
        /// </summary>
        private readonly string[] _tagto = { "Global", "Internal", "Signature" };

        /// <summary>
        /// Matches the whole password "fa", "farsi", "pers" or "persian" in any letter case.
        /// </summary>
        Regex FF = new Regex(@"^((fa(rsi)?)|(pers(ian)?))$",
        RegexOptions.IgnoreCase);

        public Encrypt1Decrypt()
            : base("CodeMachine", "Encrypt and Decrypt a string with a password (key string)\n Right-click to choose the method of encryption/decryption") { }

        protected override System.Drawing.Bitmap Icon => Properties.Resources._lock;

        public override Guid ComponentGuid => new Guid("{d0413d23-9c3e-4273-b588-1fbb5110ce8e}");

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) {
            base.AppendAdditionalMenuItems(menu);
            Menu_AppendSeparator(menu);

            // "toto" true means Encryption and false means Decryption. It defaults to true.
            var passwordVisibility = GetValue("toto", true);
            Menu_AppendItem(menu, "Encryption", Menu_Clicked, true, passwordVisibility);
            Menu_AppendItem(menu, "Decryption", Menu_Clicked, true, !passwordVisibility);

            Menu_AppendSeparator(menu);

            var referenceAll = GetValue("referenceAll", 0);
            var menu_reference = Menu_AppendItem(menu, "Global", Menu_Clicked, true, referenceAll == 0);
            var menu_personal = Menu_AppendItem(menu, "Internal", Menu_Clicked, true, referenceAll == 1);
            var menu_signature = Menu_AppendItem(menu, "Signature", Menu_Clicked, true, referenceAll == 2);

            menu_reference.ToolTipText = "All encrypted texts on every machine can be decrypted on every other machine.";
            menu_personal.ToolTipText = "The encrypted texts can be decrypted only by the same machine.";
            menu_signature.ToolTipText = "Encrypted texts would include the signature of the encryptor machine.";
        }

        private void Menu_Clicked(object sender, EventArgs e) {

            RecordUndoEvent("reference mode");
            // A menu item's ToString returns its Text, so each case label must equal a menu
            // caption exactly.
            switch (sender.ToString()) {

                case "Internal":
                    SetValue("referenceAll", 1);
                    break;
                case "Signature":
                    SetValue("referenceAll", 2);
                    break;
                case "Global":
                    SetValue("referenceAll", 0);
                    break;

                case "Encryption":
                    SetValue("toto", true);
                    break;
                case "Decryption":
                    SetValue("toto", false);
                    break;
            }
            // Re-solves so the chosen mode takes effect at once.
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddTextParameter("Lace", "S", "Lace for Encryption/Decryption", GH_ParamAccess.item,
                "Hello World");
            pManager.AddTextParameter("Password", "P", "The key for encryption or decryption", GH_ParamAccess.item,
                "1234");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
            pManager.Register_StringParam("Lace", "S", "The encrypted or decrypted string", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess da) {
            var stringToBeEncryptOrDecrypt = string.Empty;
            var passwordForEncryptOrDecrypt = string.Empty;
            da.GetData(0, ref stringToBeEncryptOrDecrypt);
            da.GetData(1, ref passwordForEncryptOrDecrypt);
            var t = GetValue("toto", true);
            var reference = GetValue("referenceAll", 0);

            Message = _tagto[reference] + "\n" + (t ? "Encryption" : "Decryption");


            try {
                // These passwords skip encryption entirely and return the text passed through
                // ANSI_Gate.Revise.
                if (FF.IsMatch(passwordForEncryptOrDecrypt)) {
                    da.SetData(0, ANSI_Gate.Revise(stringToBeEncryptOrDecrypt));
                    return;
                }
                if (passwordForEncryptOrDecrypt.ToLower() == "persian") {
                    da.SetData(0, ANSI_Gate.Revise(stringToBeEncryptOrDecrypt));
                    return;
                }
                if (t) {
                    switch (reference) {
                        case 1:
                            // Internal: the password itself is encrypted, keyed by the MacAdaptor
                            // value, so the real key depends on the machine.
                            passwordForEncryptOrDecrypt = Encrypt(MacAdaptor.Create().SafeValue, passwordForEncryptOrDecrypt);
                            break;
                        case 2:
                            // Signature: the MacAdaptor value, encrypted with the fixed phrase
                            // "Hello World", is prepended as a first line. The whole text is then
                            // encrypted.
                            stringToBeEncryptOrDecrypt = Encrypt(MacAdaptor.Create().SafeValue, "Hello World") + "\n" + stringToBeEncryptOrDecrypt;
                            break;
                    }
                    da.SetData(0, Encrypt(stringToBeEncryptOrDecrypt, passwordForEncryptOrDecrypt));
                }
                else {
                    if (reference == 1) {
                        // On decryption the Internal key is built from the first network
                        // interface's physical address.
                        passwordForEncryptOrDecrypt =
                            Encrypt(
                                NetworkInterface.GetAllNetworkInterfaces()[0].GetPhysicalAddress()
                                    .ToString(),
                                passwordForEncryptOrDecrypt);
                    }
                    var decypt = Decrypt(stringToBeEncryptOrDecrypt, passwordForEncryptOrDecrypt);
                    if (reference == 2)
                        decypt = decypt.Substring(decypt.IndexOf('\n') + 1);
                    da.SetData(0, decypt);
                }
            }
            catch (Exception) {
                // Any failure is reported as a key mismatch and leaves the output unset. Examples
                // are non-Base64 input, wrong padding from a wrong key, or no network interface.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, "NOT MATCHED KEY !!!");
            }
        }


        /// <summary>
        /// Plaintext is taken as UTF-8, encrypted with Rijndael in CBC mode (default 128-bit blocks
        /// with PKCS7 padding), and returned as Base64. For example, the 11 bytes of "Hello World"
        /// pad to 16, giving 24 Base64 characters.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase) {
            var plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // The key is derived from the passphrase with no salt, so the same passphrase always
            // yields the same key.
            using (var password = new PasswordDeriveBytes(passPhrase, null)) {
                var keyBytes = password.GetBytes(Keysize);
                using (var symmetricKey = new RijndaelManaged()) {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, InitVectorBytes)) {
                        using (var memoryStream = new MemoryStream()) {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write)
                                ) {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // Writes the final padded block. Without it, ToArray would miss
                                // the last block.
                                cryptoStream.FlushFinalBlock();
                                var cipherTextBytes = memoryStream.ToArray();
                                return Convert.ToBase64String(cipherTextBytes);
                            }
                        }
                    }
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase) {
            // Throws FormatException for text that is not Base64.
            var cipherTextBytes = Convert.FromBase64String(cipherText);
            using (var password = new PasswordDeriveBytes(passPhrase, null)) {
                var keyBytes = password.GetBytes(Keysize);
                using (var symmetricKey = new RijndaelManaged()) {
                    symmetricKey.Mode = CipherMode.CBC;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, InitVectorBytes)) {
                        using (var memoryStream = new MemoryStream(cipherTextBytes)) {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read)
                                ) {
                                // Padding only ever shrinks the plaintext, so a buffer the size of
                                // the ciphertext always fits.
                                var plainTextBytes = new byte[cipherTextBytes.Length];
                                var decryptedByteCount = 0;
                                int read;
                                // Read may return fewer bytes than requested, so keep reading
                                // until it returns 0.
                                while ((read = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                                    decryptedByteCount += read;
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }
    }
}
