using Grasshopper.Kernel;
using Heteroptera.Components.Vectors.A_Vectors;
using Heteroptera.Kernel.Assets;
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Heteroptera.Properties;

namespace Heteroptera.Components.Utilities.CU;

public class Encrypt1Decrypt : Heteroptera_Component
{
    /// <summary>
    /// 32 bytes gives a 256-bit key for Rijndael. Encrypt and Decrypt both derive keys of this
    /// size, so changing it breaks decryption of earlier outputs.
    /// </summary>
    const int Keysize = 32;

    readonly string[] _tagto = { "Global", "Internal", "Signature" };

    /// <summary>
    /// This IV is fixed and shared by Encrypt and Decrypt. It must be 16 bytes to match Rijndael's
    /// default 128-bit block, and changing it makes existing ciphertexts unreadable.
    /// </summary>
    static readonly byte[] InitVectorBytes = Encoding.ASCII.GetBytes("tu89geji340t89u2");

    /// <summary>
    /// Matches only the whole key "fa", "farsi", "pers" or "persian", in any letter case.
    /// </summary>
    Regex FF = new(@"^((fa(rsi)?)|(pers(ian)?))$", RegexOptions.IgnoreCase);

    /// <summary>
    ///     Initializes a new instance of the Encrypt1Decrypt class.
    /// </summary>
    public Encrypt1Decrypt()
        : base("CodeMachine",
            "Encrypt and Decrypt a string with a password (key string)\n Right-click to choose the method of encryption/decryption")
    {
    }

    protected override System.Drawing.Bitmap Icon => Resources._lock;

    public override Guid ComponentGuid => new ("{d0413d23-9c3e-4273-b588-1fbb5110ce8e}");

    public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
    {
        base.AppendAdditionalMenuItems(menu);
        Menu_AppendSeparator(menu);
        // "toto" holds the direction: true means encryption, which is the default. The two items
        // are shown as mutually exclusive checks.
        var tb = GetValue("toto", true);
        Menu_AppendItem(menu, "Encryption", Menu_Clicked, true, tb);
        Menu_AppendItem(menu, "Decryption", Menu_Clicked, true, !tb);
        Menu_AppendSeparator(menu);
        // "referenceAll" indexes _tagto (0 Global, 1 Internal, 2 Signature). SolveInstance indexes
        // the array with it outside the try block, so it must stay in 0..2.
        var rm = GetValue("referenceAll", 0);
        var m1 = Menu_AppendItem(menu, "Global", Menu_Clicked, true, rm == 0);
        var m2 = Menu_AppendItem(menu, "Internal", Menu_Clicked, true, rm == 1);
        var m3 = Menu_AppendItem(menu, "Signature", Menu_Clicked, true, rm == 2);
        m1.ToolTipText =
            "All encrypted texts on every machine can be decrypted on every other machine.";
        m2.ToolTipText =
            "The encrypted texts can be decrypted only by the same machine.";
        m3.ToolTipText = "Encrypted texts would include the signature of the encryptor machine.";
    }

    void Menu_Clicked(object sender, EventArgs e)
    {
        RecordUndoEvent("reference mode");
        // Dispatch is on the menu caption text, so captions and case labels must match exactly.
        switch (sender.ToString())
        {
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

        ExpireSolution(true);
    }

    /// <summary>
    ///     Registers all the input parameters for this component.
    /// </summary>
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddTextParameter("Lace", "S", "Lace for Encryption/Decryption", GH_ParamAccess.item, "Hello World");
        pManager.AddTextParameter("Password", "P", "The key for encryption or decryption", GH_ParamAccess.item, "1234");
    }

    /// <summary>
    ///     Registers all the output parameters for this component.
    /// </summary>
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.Register_StringParam("Lace", "S", "The encrypted or decrypted string");
    }

    /// <summary>
    ///     This is the method that actually does the work.
    /// </summary>
    /// <param name="da">
    ///     The DA object can be used to retrieve data from input parameters and
    ///     to store data in output parameters.
    /// </param>
    protected override void SolveInstance(IGH_DataAccess da)
    {
        var tx = string.Empty;
        var key = string.Empty;
        da.GetData(0, ref tx);
        da.GetData(1, ref key);
        var coda = GetValue("toto", true);
        var mnty = GetValue("referenceAll", 0);
        // _tagto[mnty] runs before the try block, so an out-of-range stored mode is not turned
        // into the remark below.
        Message = _tagto[mnty] + "\n" + (coda ? "Encryption" : "Decryption");
        try
        {
            // These keys skip the cipher entirely and run ANSI_Gate.Revise in either direction.
            if (FF.IsMatch(key))
            {
                da.SetData(0, ANSI_Gate.Revise(tx));
                return;
            }

            if (key.ToLower() == "persian")
            {
                da.SetData(0, ANSI_Gate.Revise(tx));
                return;
            }

            if (coda)
            {
                switch (mnty)
                {
                    case 1:
                        // Internal mode replaces the password with the machine value encrypted
                        // under it. The same password on another machine therefore yields a
                        // different key, and decryption must repeat this step.
                        key = Encrypt(MacAdaptor.Create().SafeValue, key);
                        break;
                    case 2:
                        // Signature mode prepends the machine value, encrypted with "Hello World"
                        // as passphrase, plus a newline. Base64 never contains '\n', so the first
                        // newline after decryption marks the end of the signature.
                        tx = Encrypt(MacAdaptor.Create().SafeValue, "Hello World") + "\n" + tx;
                        break;
                }

                da.SetData(0, Encrypt(tx, key));
            }
            else
            {
                if (mnty == 1)
                {
                    key = Encrypt(MacAdaptor.Create().SafeValue, key);
                }

                var decryptedText = Decrypt(tx, key);
                if (mnty == 2)
                {
                    // With no newline, IndexOf gives -1 and +1 gives 0, so the whole text is kept.
                    decryptedText = decryptedText.Substring(decryptedText.IndexOf('\n') + 1);
                }

                da.SetData(0, decryptedText);
            }
        }
        catch (Exception)
        {
            // Bad Base64, a wrong key or a padding failure all end here. No output is set.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "NOT MATCHED KEY !!!");
        }
    }

    public static string Encrypt(string plainText, string passPhrase)
    {
        var plainTextBytes = Encoding.UTF8.GetBytes(plainText);

        // A null salt makes the key depend only on the passphrase. Together with the fixed IV, the
        // same text and password always produce the same ciphertext.
        using var password = new PasswordDeriveBytes(passPhrase, null);
        var keyBytes = password.GetBytes(Keysize);
        using var symmetricKey = new RijndaelManaged();
        // CBC with the class's default PKCS7 padding. The padding is what lets Decrypt detect most
        // wrong keys by throwing.
        symmetricKey.Mode = CipherMode.CBC;
        using var encryptor = symmetricKey.CreateEncryptor(keyBytes, InitVectorBytes);
        using var memoryStream = new MemoryStream();
        using var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write);
        cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
        // Writes the padded final block; without it the last block is lost. For example, "Hello
        // World" (11 bytes) becomes 16 cipher bytes and 24 Base64 characters.
        cryptoStream.FlushFinalBlock();
        return Convert.ToBase64String(memoryStream.ToArray());
    }

    public static string Decrypt(string cipherText, string passPhrase)
    {
        // Non-Base64 input throws a FormatException here, which the caller catches.
        var cipherTextBytes = Convert.FromBase64String(cipherText);

        using var password = new PasswordDeriveBytes(passPhrase, null);
        var keyBytes = password.GetBytes(Keysize);
        using var symmetricKey = new RijndaelManaged();
        symmetricKey.Mode = CipherMode.CBC;
        using var decryptor = symmetricKey.CreateDecryptor(keyBytes, InitVectorBytes);
        using var memoryStream = new MemoryStream(cipherTextBytes);
        using var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);
        // Padding only adds bytes, so the plaintext never exceeds the ciphertext length.
        var plainTextBytes = new byte[cipherTextBytes.Length];
        var decryptedByteCount = 0;
        int read;
        // Read may return fewer bytes than requested, so keep reading until it returns 0. The
        // count excludes the stripped padding.
        while ((read = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
        {
            decryptedByteCount += read;
        }
        return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
    }
}
