/*
 * Maps integer ids to strings. Get, which the other files call, returns the id's decimal text.
 * LookupString holds a fuller path: under a lock on the cache, it reads entries from an embedded
 * resource stream and caches the results in IntStringMap. The static constructor and LookupString
 * fold stack-frame checks on the caller into shared integer state (nc, ctoken, check). That state
 * later steers key handling and output formatting, and the type initializer runs the constructor
 * before any lookup. BinaryStreamReader supplies little-endian reads, and Decompress expands
 * back-referenced byte runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Reflection;

using System.Runtime.CompilerServices;

internal static class StringTable
{
    /// <summary>
    /// When the header supplies it, this is one key shared by every entry; otherwise each entry
    /// supplies its own key.
    /// </summary>
    private static byte[] salt;
    /// <summary>
    /// Derived from nc when the reader opens. It is mixed into entry positions and unmasks
    /// per-entry keys.
    /// </summary>
    private static int callType;
    /// <summary>
    /// Id-to-string cache, and also the lock object for LookupString.
    /// </summary>
    private static IntStringMap cache;
    /// <summary>
    /// The assembly's public key token, or null when it is absent or empty; its bytes are rotated
    /// and XORed over decoded data when that step applies.
    /// </summary>
    private static byte[] keySelByte;
    /// <summary>
    /// Opened lazily on the first cache miss and closed once the cache reaches a fixed count.
    /// </summary>
    private static BinaryStreamReader reader;
    /// <summary>
    /// Per-entry key length read from the header when no shared salt exists; -1 means each entry
    /// stores its own length.
    /// </summary>
    private static short keyLength;
    private static int ctoken;
    /// <summary>
    /// Accumulates the constructor's hash; LookupString reads it and zeroes it when it opens the
    /// reader.
    /// </summary>
    private static volatile int nc;
    /// <summary>
    /// Built from caller checks. Particular values decide the early fallback return, the token XOR
    /// step, byte-per-char text and numeric formatting of the result.
    /// </summary>
    private static int check;

    /// <summary>
    /// Minimal little-endian reader over the resource stream; one 4-byte buffer serves both
    /// ReadInt16 and ReadInt32.
    /// </summary>
    private sealed class BinaryStreamReader
    {
        private Stream stream;
        private byte[] buffer;

        public BinaryStreamReader(Stream input)
        {
            this.stream = input;
            this.buffer = new byte[4];
        }

        public System.IO.Stream GetStream()
        {
            return this.stream;
        }

        /// <summary>
        /// Loops because Stream.Read may return fewer bytes than asked. A stream that ends early
        /// yields a trimmed array instead of an exception, so asking for 8 with 5 left returns 5
        /// bytes. A negative count throws.
        /// </summary>
        public byte[] ReadBytes(int cb)
        {
            if (cb < 0)
            {
                throw new System.ArgumentOutOfRangeException();
            }
            byte[] b = new byte[cb];
            int num = 0;
            do
            {
                int num2 = this.stream.Read(b, num, cb);
                if (num2 == 0)
                {
                    break;
                }
                num += num2;
                cb -= num2;
            }
            while (cb > 0);
            if (num != b.Length)
            {
                byte[] array = new byte[num];
                System.Buffer.BlockCopy(b, 0, array, 0, num);
                b = array;
                return array;
            }
            return b;
        }

        public short ReadInt16()
        {
            this.Fill(2);
            // Low byte first: buffer bytes 0x34 then 0x12 give 0x1234.
            return (short)((uint)this.buffer[0] | (uint)this.buffer[1] << 8);
        }

        public int ReadInt32()
        {
            this.Fill(4);
            return (int)this.buffer[0] | (int)this.buffer[1] << 8 | (int)this.buffer[2] << 16 | (int)this.buffer[3] << 24;
        }

        private void ThrowEndOfStream()
        {
            throw new System.IO.EndOfStreamException();
        }

        /// <summary>
        /// Unlike ReadBytes, this throws EndOfStreamException if the stream ends before count bytes
        /// arrive; a count of 1 takes the ReadByte path instead.
        /// </summary>
        private void Fill(int count)
        {
            int i = 0;
            int num4;
            if (count == 1)
            {
                num4 = this.stream.ReadByte();
                if (num4 == -1)
                {
                    this.ThrowEndOfStream();
                }
                this.buffer[0] = (byte)num4;
                return;
            }
            do
            {
                num4 = this.stream.Read(this.buffer, i, count - i);
                if (num4 == 0)
                {
                    this.ThrowEndOfStream();
                }
                i += num4;
            }
            while (i < count);
        }

        /// <summary>
        /// The fields are cleared before the stream is closed, so a second Close does nothing.
        /// </summary>
        public void Close()
        {
            Stream input = this.stream;
            this.stream = null;
            if (input != null)
            {
                input.Close();
            }
            this.buffer = null;
        }
    }

    /// <summary>
    /// Looks at the stack frame one above this one and sorts its method's declaring type into four
    /// cases: RuntimeMethodHandle, none, another assembly or this assembly. Each case XORs a
    /// different term into hash and sets one ctoken bit: 4, 1, 2 or 16. A missing frame or method
    /// falls into the "none" case. The hash is then added to nc.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static StringTable()
    {
        int seed = 157722725;
        int mix = seed ^ 2086616869;
        cache = new IntStringMap(-1808985247 - seed + mix);
        int frameIndex = 1;
        StackTrace trace = new StackTrace();
        StackFrame callerFrame = trace.GetFrame(frameIndex);
        int hash = ~-~-(-~~-(-~~(-1162450446 + seed ^ mix))) ^ -~-~~-(-~~((seed ^ 1902813880) + mix));
        // frameIndex drops to 0 before the branches, so the +frameIndex and -frameIndex terms
        // below add nothing.
        frameIndex--;
        MethodBase callerMethod = (callerFrame == null) ? null : callerFrame.GetMethod();
        if (callerFrame != null)
        {
            hash ^= -~-~-~~-~-~(1494806235 + seed - mix);
        }
        Type declaringType = (callerMethod == null) ? null : callerMethod.DeclaringType;
        if (declaringType == typeof(RuntimeMethodHandle))
        {
            hash ^= (2086616066 ^ seed ^ mix) + frameIndex;
            ctoken |= 4;
        }
        else if (declaringType == null)
        {
            hash ^= ~-(-~-~-~~-~(seed + 1808948773 - mix));
            ctoken = 1 | ctoken;
        }
        else if (declaringType.Assembly != typeof(StringTable).Assembly)
        {
            hash ^= -1084783602 - seed + mix;
            ctoken |= 2;
        }
        else
        {
            hash ^= -~-~-~~-~(-2086625992 ^ seed ^ mix) - frameIndex;
            ctoken = 16 | ctoken;
        }
        nc += hash;
    }

    /// <summary>
    /// One flag byte governs the next eight items: a set bit means a two-byte back-reference and a
    /// clear bit a literal byte. The length is the first byte's top six bits plus 3 (3 to 66), and
    /// the distance is its low two bits joined with the next byte (0 to 1023). For example, 0x08
    /// 0x05 copies 5 bytes starting 5 back. Copying byte by byte lets a run overlap its own output.
    /// A distance reaching before the start returns early, leaving the rest of output zero.
    /// </summary>
    private static void Decompress(byte[] input, int offset, byte[] output)
    {
        int outPos = 0;
        int bits = 0;
        // Starting at 128 makes the first shift reach 256, so a flag byte is loaded before any
        // item.
        int mask = 128;
        int outLength = output.Length;
        while (outPos < outLength)
        {
            mask <<= 1;
            if (mask == 256)
            {
                mask = 1;
                bits = input[offset++];
            }
            if ((bits & mask) != 0)
            {
                int count = (input[offset] >> 2) + 3;
                int distance = (input[offset] << 8 | input[offset + 1]) & 1023;
                offset += 2;
                int source = outPos - distance;
                if (source < 0)
                {
                    return;
                }
                while (--count >= 0 && outPos < outLength)
                {
                    output[outPos++] = output[source++];
                }
            }
            else
            {
                output[outPos++] = input[offset++];
            }
        }
    }

    // The resource is not shipped, so a string is its id's decimal text (e.g. "68826086").
    internal static string Get(int id) => id.ToString();

    /// <summary>
    /// Forwards to Get unchanged.
    /// </summary>
    internal static string a(int id) => Get(id);

    /// <summary>
    /// Serves cached strings directly. On a miss it opens the resource on first use, seeks to a
    /// position derived from the id and callType, obtains a key and reads a flags word. One flags
    /// value marks a redirect: four bytes give a new id and the loop runs again. Otherwise the
    /// flags split into option bits and a byte length. The payload goes through
    /// StringCipher.Decrypt, an optional token XOR and optional Decompress, then becomes text.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string LookupString(int num)
    {
        int seed = 519681624;
        int mix = 1935356603 - seed;
        lock (cache)
        {
            string result2;
            int num4;
            int flags;
            byte[] key;
            int position;
            for (; ; )
            {
                // Checked on every pass, so a redirected id can also be answered from the cache.
                result2 = cache.Get(num);
                if (result2 != null)
                {
                    return result2;
                }
                if (reader == null)
                {
                    Assembly obj = Assembly.GetExecutingAssembly();
                    check |= (seed ^ -1253138361) + mix;
                    StringBuilder name = new StringBuilder();
                    int part = seed + 1433445898 ^ mix;
                    // The resource name is assembled two characters at a time from the low and
                    // high 16 bits of each computed int.
                    name.Append((char)part).Append((char)(part >> 16));
                    part = (1788815935 ^ seed) - mix;
                    name.Append((char)part).Append((char)(part >> 16));
                    part = -358524426 - seed + mix;
                    name.Append((char)(part >> 16)).Append((char)part);
                    part = seed + 1432921613 ^ mix;
                    name.Append((char)(part >> 16)).Append((char)part);
                    part = -359114248 - seed + mix;
                    name.Append((char)(part >> 16)).Append((char)part);
                    part = seed + 1433445897 ^ mix;
                    name.Append((char)part).Append((char)(part >> 16));
                    Stream baseStream = obj.GetManifestResourceStream(name.ToString());
                    int frameIndex = 1;
                    // Repeats the constructor's caller classification, folding the outcome into
                    // check rather than ctoken.
                    StackTrace trace = new StackTrace();
                    check ^= (-1251530053 ^ seed) + mix | frameIndex;
                    StackFrame frame = trace.GetFrame(frameIndex);
                    frameIndex--;
                    MethodBase callerMethod = (frame == null) ? null : frame.GetMethod();
                    check ^= frameIndex + (1935356731 - seed - mix);
                    Type declaringType = (callerMethod == null) ? null : callerMethod.DeclaringType;
                    if (frame == null)
                    {
                        check ^= seed + -1935137288 + mix;
                    }
                    bool isCallerInternal = declaringType == typeof(RuntimeMethodHandle);
                    check ^= (1251527515 ^ seed) - mix;
                    if (!isCallerInternal)
                    {
                        isCallerInternal = declaringType == null;
                        if (isCallerInternal)
                        {
                            check ^= seed + -1935137320 + mix;
                        }
                    }
                    if (isCallerInternal == (trace != null))
                    {
                        check = 32 ^ check;
                    }
                    check ^= (seed ^ 1251484561) - mix | 1 + frameIndex;
                    reader = new BinaryStreamReader(baseStream);
                    // Header: a nonzero first value is the length of a shared key read into salt.
                    // Zero means a second value follows, giving the fixed per-entry key length.
                    short val = (short)(reader.ReadInt16() ^ (short)~-(-~-~~-~-~(-895991810 - seed ^ mix)));
                    if (val == 0)
                    {
                        keyLength = (short)(reader.ReadInt16() ^ (short)(-~-~~-(-~~((1251537093 ^ seed) - mix))));
                    }
                    else
                    {
                        salt = reader.ReadBytes((int)val);
                    }

                    AssemblyName name2 = obj.GetName();
                    // An empty token is treated as absent, so the XOR step below uses only real
                    // token bytes.
                    keySelByte = name2.GetPublicKeyToken();
                    if (keySelByte != null && keySelByte.Length == 0)
                    {
                        keySelByte = null;
                    }
                    // nc is read once and zeroed, so callType stays fixed while the reader is
                    // open; a reopen after Close starts from nc 0.
                    num4 = nc;
                    nc = 0;
                    num4 ^= seed + 168983226 ^ mix;
                    num4 ^= (seed ^ 76579119) + mix;
                    num4 ^= ~-~-(-~~-(-~~(-1409584817 + seed ^ mix)));
                    check = check & -627558041 - seed + mix ^ 896000143 + seed - mix;
                    callType = num4;
                    if ((ctoken & -~~-~-~-~(-895993370 - seed ^ mix)) == 0)
                    {
                        check = (seed ^ -1251567345) + mix;
                    }
                }
                else
                {
                    num4 = callType;
                }
                // One particular check value returns a three-character string at once, without
                // reading an entry.
                if (check == (1935380017 - seed ^ mix))
                {
                    char[] fallback = new char[3];
                    fallback[0] = (char)((seed ^ 1251527395) - mix);
                    fallback[1] = '0';
                    fallback[2] = (char)(895993315 + seed ^ mix);
                    return new string(fallback);
                }
                position = num ^ (-565602757 ^ seed) - mix ^ num4;
                position ^= 517721291 - seed + mix;
                // Seeking straight to a computed position maps each id to its entry without
                // scanning.
                reader.GetStream().Position = position;
                if (salt != null)
                {
                    key = salt;
                }
                else
                {
                    short keyLen;
                    if (keyLength == -1)
                    {
                        keyLen = (short)(reader.ReadInt16() ^ (-1251537022 ^ seed ^ mix) ^ position);
                    }
                    else
                    {
                        keyLen = keyLength;
                    }
                    if (keyLen == 0)
                    {
                        key = null;
                    }
                    else
                    {
                        key = reader.ReadBytes((int)keyLen);
                        // Key byte k is XORed with bits 8*(k mod 4) of callType, so bytes 0 to 3
                        // take its low to high bytes and the pattern repeats every four.
                        for (int k = 0; k != key.Length; k++)
                        {
                            key[k] ^= (byte)(callType >> ((3 & k) << 3));
                        }
                    }
                }
                flags = reader.ReadInt32() ^ position ^ -~-~-~-~~-~(952950125 - seed + mix) ^ num4;
                if (flags != (1251527225 ^ seed) - mix)
                {
                    break;
                }
                // The redirect bytes fill the new id from low to high in the order 2, 0, 3, 1, and
                // the result is XORed with a negated value derived from num4.
                byte[] redirect = reader.ReadBytes(4);
                num = seed + -1498387823 ^ mix ^ num4;
                num = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -num;
            }
            // Three flag bits choose whether to skip caching, whether to use byte-per-char text
            // and whether to decompress; the remaining bits are the payload length.
            bool keepUncached = (flags & -359122443 - seed + mix) != 0;
            bool flag4 = (flags & -212127045 - seed - mix) != 0;
            bool isCompressed = (flags & (seed + -177748469 ^ mix)) != 0;
            flags &= (2056833594 ^ seed) - mix;
            byte[] array = StringCipher.Decrypt(key, reader.ReadBytes(flags));
            if ((keySelByte != null) != (check != -894385541 - seed + mix))
            {
                // Token bytes cycle every 8 through i & 7, and each is rotated left by 3 bits
                // before the XOR; for example, 0x81 becomes 0x0C.
                for (int i = 0; i < flags; i++)
                {
                    byte b = keySelByte[i & 7];
                    b = (byte)((int)b << 3 | (int)b >> 5);
                    array[i] = (byte)((int)array[i] ^ b);
                }
            }
            int num7 = check - 12;
            int num11;
            byte[] array2;
            if (!isCompressed)
            {
                num11 = flags;
                array2 = array;
            }
            else
            {
                // When compressed, the first four bytes hold the expanded length, filled low to
                // high in byte order 2, 3, 0, 1, and the compressed data starts at offset 4.
                num11 = (int)array[2] | (int)array[0] << 16 | (int)array[3] << 8 | (int)array[1] << 24;
                array2 = new byte[num11];
                Decompress(array, 4, array2);
            }
            // Text is one byte per char only when the flag bit is set and num7 matches; otherwise
            // the bytes are read as UTF-16 little-endian.
            if (flag4 && num7 == (seed ^ 1250144901) - mix)
            {
                char[] array3 = new char[num11];
                for (int j = 0; j < num11; j++)
                {
                    array3[j] = (char)array2[j];
                }
                result2 = new string(array3);
            }
            else
            {
                result2 = Encoding.Unicode.GetString(array2, 0, array2.Length);
            }
            num7 += -895993228 - seed + mix + (num7 & 3) << 5;
            // Unless num7 matches, the decoded text is replaced by a number built from flags, the
            // id and num7, formatted with a one-character format string.
            if (num7 != 897605285 + seed - mix)
            {
                int index = flags + num ^ (1936256115 - seed ^ mix) ^ num7 & seed + -1935355310 + mix;
                StringBuilder format = new StringBuilder();
                int formatChar = (seed ^ 1251527395) - mix;
                format.Append((char)(byte)formatChar);
                result2 = index.ToString(format.ToString());
            }
            // Entries flagged to stay uncached are rebuilt on every call; cached ones are interned
            // first.
            if (!keepUncached)
            {
                result2 = string.Intern(result2);
                cache.Set(num, result2);
                // At a fixed cache count the reader and key material are released; a later miss
                // reopens the resource through the reader == null branch.
                if (cache.Count() == -895992783 - seed + mix)
                {
                    reader.Close();
                    reader = null;
                    keySelByte = null;
                    salt = null;
                }
            }
            return result2;
        }
    }

    /// <summary>
    /// Open-addressing map from int to string with linear probing. The slot count is a power of
    /// two, so key &amp; (length - 1) picks the home slot, and a null Value marks an empty slot.
    /// </summary>
    [System.Reflection.DefaultMemberAttribute("Item")]
    internal sealed class IntStringMap
    {
        private struct Slot
        {
            public int Key;
            public string Value;
        }

        private Slot[] slots;
        private int count;


        public IntStringMap()
        {
            this.slots = new Slot[16];
        }

        /// <summary>
        /// The capacity is doubled and rounded up to a power of two of at least 16, so 20 gives 40
        /// and then 64. Negative requests, or a doubling loop that overflows negative, end at 16.
        /// </summary>
        public IntStringMap(int capacity)
        {
            int num = 16;
            capacity <<= 1;
            while (num < capacity && num > 0)
            {
                num <<= 1;
            }
            if (num < 0)
            {
                num = 16;
            }
            this.slots = new Slot[num];
        }

        public int Count()
        {
            return this.count;
        }

        /// <summary>
        /// Doubles the table and reinserts every non-null entry at its new home slot, recounting as
        /// it goes; if doubling would overflow, it returns without growing.
        /// </summary>
        private void Grow()
        {
            Slot[] length = this.slots;
            int num = length.Length;
            int num2 = num * 2;
            if (num2 <= 0)
            {
                return;
            }
            Slot[] array = new Slot[num2];
            int num3 = 0;
            for (int i = 0; i < num; i++)
            {
                string b = length[i].Value;
                if (b != null)
                {
                    int num4 = length[i].Key;
                    int num5 = num4 & num2 - 1;
                    while (true)
                    {
                        if (array[num5].Value == null)
                        {
                            array[num5].Value = b;
                            array[num5].Key = num4;
                            num3++;
                            break;
                        }
                        num5++;
                        if (num5 >= num2)
                        {
                            num5 = 0;
                        }
                    }
                }
            }
            this.slots = array;
            this.count = num3;
        }

        /// <summary>
        /// Probes from the home slot until the key matches or an empty slot appears, and returns
        /// null when the key is missing. Key 0 may match an empty slot's default Key, but that
        /// slot's Value is null, so the result is still null. The loop ends because Set keeps at
        /// least half the slots empty.
        /// </summary>
        public string Get(int key)
        {
            Slot[] length = this.slots;
            int num = length.Length;
            int num2 = key & num - 1;
            string result = null;
            while (true)
            {
                if (length[num2].Key == key)
                {
                    result = length[num2].Value;
                    break;
                }
                if (length[num2].Value == null)
                {
                    break;
                }
                num2++;
                if (num2 >= num)
                {
                    num2 = 0;
                }
            }
            return result;
        }

        /// <summary>
        /// An existing key is overwritten in place. A new key takes the first empty slot on its
        /// probe path, and the table grows once count exceeds half its length, for example on the
        /// 9th insert into 16 slots.
        /// </summary>
        public void Set(int key, string value)
        {
            Slot[] length = this.slots;
            int num = length.Length;
            int num2 = num >> 1;
            int num3 = key & num - 1;
            while (true)
            {
                int num4 = length[num3].Key;
                bool flag = length[num3].Value == null;
                if (num4 == key || flag)
                {
                    length[num3].Value = value;
                    if (flag)
                    {
                        length[num3].Key = key;
                        this.count++;
                        if (this.count > num2)
                        {
                            this.Grow();
                        }
                    }
                    break;
                }
                num3++;
                if (num3 >= num)
                {
                    num3 = 0;
                }
            }
        }
    }
}
