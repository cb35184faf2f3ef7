using System;

namespace BraroNix.Security;

/// <summary>Wrapper for string constants, which should not be easily readable in decompiled assemblies</summary>
/// <remarks>Simple XOR encryption with a fixed password is performed. If more input is shown, than characters in the password,
/// the password gets reused. If there are more characters in the password then in the input, the redundant characters are discarded.
/// </remarks>
public class ObfuscatedConst
{
	private readonly byte[] _key;
	private readonly byte[] _data;
	private readonly System.Text.Encoding _encoding;
	/// <summary>
	/// Matters only when data is empty. It makes ToString return "Placeholder" instead of an empty
	/// string.
	/// </summary>
	private bool _isPlaceholder;

	/// <summary>The constructor to wrap strings</summary>
	/// <param name="encoding">The string encoding. default is UTF8</param>
	/// <param name="key">Fixed password used for conversion. Recommendation: Generate this with base64 encoding, to make it even less discoverable</param>
	/// <param name="data">Data to be wrapped. Recommendation: Generate this with base64 encoding, to make it even less discoverable</param>
	/// <remarks>You should only visualize the data, to avoid conversion stability issues. Use the implicite string operator, such as:
	///     var pwd = new ObfuscatedConst(keyBytes, dataBytes);
	///     string phrase = pwd;
	/// or better when using string literals:
	///     var pwd = new ObfuscatedConst("&lt;base64 key&gt;", "&lt;base64 data&gt;");
	///     string phrase = pwd;
	/// </remarks>
	public ObfuscatedConst(global::System.Text.Encoding encoding, byte[] key, params byte[] data)
	{
		_encoding = encoding;
		_key = key;
		_data = data;
	}

	/// <summary>The constructor to wrap strings as UTF8</summary>
	/// <param name="key">Fixed password used for conversion. Recommendation: Generate this with base64 encoding, to make it even less discoverable</param>
	/// <param name="data">Data to be wrapped. Recommendation: Generate this with base64 encoding, to make it even less discoverable</param>
	/// <remarks>You should only visualize the data, to avoid conversion stability issues. Use the implicite string operator, such as:
	///     var pwd = new ObfuscatedConst(keyBytes, dataBytes);
	///     string phrase = pwd;
	/// or better when using string literals:
	///     var pwd = new ObfuscatedConst("&lt;base64 key&gt;", "&lt;base64 data&gt;");
	///     string phrase = pwd;
	/// </remarks>
	public ObfuscatedConst(byte[] key, params byte[] data) : this(System.Text.Encoding.UTF8, key, data)
	{ }

	/// <summary>The constructor to wrap base64 encoded string constants with specified encoding</summary>
	/// <param name="encoding">The string encoding. default is UTF8</param>
	/// <param name="key">Base64 encoded fixed password used for conversion. </param>
	/// <param name="data">Base64 encoded data to be wrapped. </param>
	/// <remarks>You should only visualize the data, to avoid conversion stability issues. Use the implicite string operator, such as:
	///     var pwd = new ObfuscatedConst("&lt;base64 key&gt;", "&lt;base64 data&gt;");
	///     string phrase = pwd;
	/// </remarks>
	public ObfuscatedConst(global::System.Text.Encoding encoding, string key, string data)
	{
		_encoding = encoding;
		// Throws FormatException if either argument is not valid Base64.
		_key = System.Convert.FromBase64String(key);
		_data = System.Convert.FromBase64String(data);
	}

	/// <summary>The constructor to wrap base64 encoded string constants with UTF8 encoding</summary>
	/// <param name="key">Base64 encoded fixed password used for conversion. </param>
	/// <param name="data">Base64 encoded data to be wrapped. </param>
	/// <remarks>You should only visualize the data, to avoid conversion stability issues. Use the implicite string operator, such as:
	///     var pwd = new ObfuscatedConst("&lt;base64 key&gt;", "&lt;base64 data&gt;");
	///     string phrase = pwd;
	/// </remarks>
	public ObfuscatedConst(string key, string data) : this(System.Text.Encoding.UTF8, key, data)
	{ }

	/// <summary>The static constructor to wrap empty string</summary>
	/// <remarks>You should only visualize the data, to avoid conversion stability issues. Use the implicite string operator, such as:
	///     var pwd = ObfuscatedConst.Empty;
	///     string phrase = pwd;
	/// </remarks>
	public static ObfuscatedConst Empty
	{
		get
		{
			// Both arrays are empty, so ToString returns an empty string without using the key.
			var ret = new ObfuscatedConst([], []);
			return ret;
		}
	}

	/// <summary>The static constructor to wrap a Placeholder</summary>
	/// <remarks>Placeholder string has value of Placeholder
	/// </remarks>
	public static ObfuscatedConst Placeholder
	{
		get
		{
			var ret = new ObfuscatedConst([], []) { _isPlaceholder = true };
			return ret;
		}
	}

	/// <summary>The major implicit operator to convert this type to string, while respecting empty/uninitialied values</summary>
	public static implicit operator string(ObfuscatedConst input)
	{
		// A null wrapper converts to an empty string instead of throwing.
		return input?.ToString() ?? string.Empty;
	}

	/// <summary>The basic tostring method ti conver to wrapped string</summary>
	/// <remarks> Use the implicit operators over the tostring, it respects empty/uninitialzed data too.
	/// </remarks>
	public override string ToString()
	{
		if (_data?.Length == 0)
		{
			if (_isPlaceholder)
			{
				return "Placeholder";
			}

			return string.Empty;
		}

		return DeObfuscate(_data, _key);
	}

	private string DeObfuscate(byte[] data, byte[] key)
	{
		var ret = new byte[data.Length];
		for (var i = 0; i < data.Length; i++)
		{
			// The key repeats cyclically: with a 3-byte key, data index 4 uses key index 1 (4 %
			// 3). The tail of a key longer than the data is unused. XOR is its own inverse, so the
			// same step produces the stored bytes from plain text.
			ret[i] = (byte) (data[i] ^ key[i % key.Length]);
		}

		// The encoding must match the one used to produce the plain bytes, or different text
		// results.
		return _encoding.GetString(ret, 0, data.Length);
	}
}
