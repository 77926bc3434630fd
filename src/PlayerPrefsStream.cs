/*
 * A Stream backed by an in-memory buffer and persisted in PlayerPrefs as one Base64 string under a
 * single key. Existing data is loaded at construction. Reads, writes and seeks act only on memory,
 * and only Flush writes the whole buffer back to PlayerPrefs.
 */
using System;
using System.IO;
using UnityEngine;

class PlayerPrefsStream : Stream
{
	private MemoryStream stream;
	private const string key = "pps";
	
	public PlayerPrefsStream() : base()
	{
		stream = new MemoryStream();
		
		if(PlayerPrefs.HasKey(key))
		{
			Load();
		}
	}

	private void Load()
	{
		string serialized = PlayerPrefs.GetString(key);
		byte[] bytes = Convert.FromBase64String(serialized);
		stream.Write(bytes, 0, bytes.Length);
		stream.Flush();
		// Loading leaves the position at the end, so it is reset to make reads start at the first
		// byte.
		stream.Position = 0;
	}

	private void Save()
	{
		// ToArray copies the whole buffer whatever the current Position, so Save always stores the
		// full contents.
		byte[] bytes = stream.ToArray();
		string base64 = Convert.ToBase64String(bytes, Base64FormattingOptions.None);
		PlayerPrefs.SetString(key, base64);
	}

	private void Delete()
	{
		if(PlayerPrefs.HasKey(key))
		{
			PlayerPrefs.DeleteKey(key);
		}
	}

	public override bool CanRead
	{
		get { return stream.CanRead; }
	}
	public override bool CanSeek
	{
		get { return stream.CanSeek; }
	}
	public override bool CanWrite
	{
		get { return stream.CanWrite; }
	}
	public override void Flush()
	{
		stream.Flush();
		// Flush is the only persistence point. Writes made without a Flush are lost when the
		// object goes away.
		Save();
	}
	public override long Length
	{
		get { return stream.Length; }
	}
	public override long Position
	{
		get
		{
			return stream.Position;
		}
		set
		{
			stream.Position = value;
		}
	}
	public override int Read(byte[] buffer, int offset, int count)
	{
		return stream.Read(buffer, offset, count);
	}
	public override long Seek(long offset, SeekOrigin origin)
	{
		return stream.Seek(offset, origin);
	}
	public override void SetLength(long value)
	{
		stream.SetLength(value);
	}
	public override void Write(byte[] buffer, int offset, int count)
	{
		stream.Write(buffer, offset, count);
	}
}
