// Stand-in for NGUI 3's ByteReader: reads UTF-8 text lines and CSV rows out of a byte array
// (the race's design configs and the localisation text).
using System.IO;
using System.Text;

public class ByteReader
{
    byte[] mBuffer;
    int mOffset = 0;

    public ByteReader(byte[] bytes)
    {
        mBuffer = bytes;
        SkipBom();
    }

    /// <summary>Reads the whole file; null when there is no such file.</summary>
    public static ByteReader Open(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        return new ByteReader(File.ReadAllBytes(path));
    }

    public bool canRead
    {
        get { return mBuffer != null && mOffset < mBuffer.Length; }
    }

    void SkipBom()
    {
        if (mBuffer != null && mBuffer.Length >= 3 && mBuffer[0] == 0xEF && mBuffer[1] == 0xBB && mBuffer[2] == 0xBF)
        {
            mOffset = 3;
        }
    }

    /// <summary>The next non-empty line without its line break; null at the end.</summary>
    public string ReadLine()
    {
        return ReadLine(true);
    }

    public string ReadLine(bool skipEmptyLines)
    {
        while (canRead)
        {
            int end = mOffset;
            while (end < mBuffer.Length && mBuffer[end] != (byte)'\n')
            {
                ++end;
            }
            int next = end + 1;
            if (end > mOffset && mBuffer[end - 1] == (byte)'\r')
            {
                --end;
            }
            string line = Encoding.UTF8.GetString(mBuffer, mOffset, end - mOffset);
            mOffset = next;
            if (skipEmptyLines && line.Length == 0)
            {
                continue;
            }
            return line;
        }
        return null;
    }

    /// <summary>
    /// The fields of the next non-empty line: comma separated; a field in double quotes may hold
    /// commas, doubled quotes ("") and line breaks (the row then goes on over the next lines).
    /// A written \n in a field becomes a line break. Null at the end.
    /// </summary>
    public BetterList<string> ReadCSV()
    {
        string line = ReadLine(true);
        if (line == null)
        {
            return null;
        }

        BetterList<string> fields = new BetterList<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        int i = 0;

        while (true)
        {
            if (i >= line.Length)
            {
                if (quoted)
                {
                    string more = ReadLine(false);
                    if (more != null)
                    {
                        field.Append('\n');
                        line = more;
                        i = 0;
                        continue;
                    }
                }
                break;
            }

            char c = line[i++];
            if (quoted)
            {
                if (c == '"')
                {
                    if (i < line.Length && line[i] == '"')
                    {
                        field.Append('"');
                        ++i;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
            {
                fields.Add(field.ToString().Replace("\\n", "\n"));
                field.Length = 0;
            }
            else
            {
                field.Append(c);
            }
        }
        fields.Add(field.ToString().Replace("\\n", "\n"));
        return fields;
    }
}
