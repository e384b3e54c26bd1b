// Stand-in for SQL Server, which cannot be had on these machines. It is not SQL Server: it speaks
// just enough TDS for System.Data.SqlClient (pre-login without encryption, login with any
// credentials, RPC calls of stored procedures) and relays each call to the PostgreSQL procedure of
// the same name through Npgsql. It holds no store logic of its own.
// Settings: GROCERYSTORE_PG (Npgsql connection string), first argument the port on 127.0.0.1.
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
var pg = NpgsqlDataSource.Create(Environment.GetEnvironmentVariable("GROCERYSTORE_PG")
    ?? "Host=127.0.0.1;Port=55432;Username=postgres;Database=grocerystore");
int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
while (true)
{
    var client = listener.AcceptTcpClient();
    new Thread(() => new TdsSession(client, pg).Run()) { IsBackground = true }.Start();
}

/// <summary>One stored procedure parameter as the client sent it.</summary>
sealed record RpcParam(string Name, byte Status, byte Type, int Max, byte[] TypeInfo, string? Value);

sealed class TdsSession(TcpClient client, NpgsqlDataSource pg)
{
    // Latin1_General, code page 1252: the collation of every VarChar/Char value both ways.
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    static readonly Encoding Ansi = Encoding.GetEncoding(1252);
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly DateTime Epoch = new(1900, 1, 1);
    readonly NetworkStream stream = client.GetStream();

    public void Run()
    {
        using (client)
        {
            try
            {
                while (ReadMessage() is var (type, data) && data != null)
                {
                    // Any message type besides the four handled here gets an error reply, so plain
                    // SQL batches fail, whereas SQL Server runs them.
                    var reply = type switch
                    {
                        0x12 => new byte[] { 0x00, 0, 11, 0, 6, 0x01, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 0x02 },
                        0x10 => Login(),
                        0x03 => Rpc(data),
                        0x06 => Tokens(w => Done(w, 0xFD, 0x20, 0)),
                        _ => Tokens(w => Error(w, "Only stored procedure calls are supported.", "")),
                    };
                    Send(reply);
                }
            }
            catch (IOException) { }
        }
    }

    (byte, byte[]?) ReadMessage()
    {
        var message = new MemoryStream();
        var header = new byte[8];
        while (true)
        {
            if (stream.ReadAtLeast(header, 8, false) < 8) return (0, null);
            var body = new byte[(header[2] << 8 | header[3]) - 8];
            stream.ReadExactly(body);
            message.Write(body);
            if ((header[1] & 0x01) != 0) return (header[0], message.ToArray());
        }
    }

    void Send(byte[] payload)
    {
        for (int at = 0, id = 1; ; at += 4088, id++)
        {
            int size = Math.Min(4088, payload.Length - at);
            bool last = at + size == payload.Length;
            stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, (byte)id, 0 });
            stream.Write(payload, at, size);
            if (last) return;
        }
    }

    static byte[] Tokens(Action<BinaryWriter> write)
    {
        var ms = new MemoryStream();
        using (var w = new BinaryWriter(ms)) write(w);
        return ms.ToArray();
    }

    static byte[] Login() => Tokens(w =>
    {
        w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7);
        w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
        var prog = Encoding.Unicode.GetBytes("stand-in");
        w.Write((byte)0xAD); w.Write((ushort)(10 + prog.Length)); w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0, 0, 4 });
        w.Write((byte)(prog.Length / 2)); w.Write(prog);
        w.Write(new byte[] { 16, 0, 0, 0 });
        Done(w, 0xFD, 0, 0);
    });

    byte[] Rpc(byte[] data)
    {
        string proc = "";
        try
        {
            var ps = ReadRequest(data, out proc);
            return Tokens(w => Call(w, proc, ps));
        }
        catch (Exception e)
        {
            return Tokens(w => Error(w, e.Message, proc));
        }
    }

    static List<RpcParam> ReadRequest(byte[] data, out string proc)
    {
        var r = new BinaryReader(new MemoryStream(data));
        r.BaseStream.Position = r.ReadUInt32();
        proc = Encoding.Unicode.GetString(r.ReadBytes(r.ReadUInt16() * 2));
        r.ReadUInt16();
        var ps = new List<RpcParam>();
        while (r.BaseStream.Position < data.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            byte status = r.ReadByte();
            long start = r.BaseStream.Position;
            byte type = r.ReadByte();
            int max = IsText(type) ? r.ReadUInt16() : r.ReadByte();
            // A parameter of any type outside these fails the whole call with an error, where SQL
            // Server accepts the full range of parameter types.
            if (IsText(type)) r.ReadBytes(5);
            else if (type is not (0x26 or 0x68 or 0x6D or 0x6E or 0x6F))
                throw new NotSupportedException($"TDS type 0x{type:X2} of {name}");
            long end = r.BaseStream.Position;
            r.BaseStream.Position = start;
            var typeInfo = r.ReadBytes((int)(end - start));
            ps.Add(new RpcParam(name, status, type, max, typeInfo, ReadValue(r, type, max)));
        }
        return ps;
    }

    void Call(BinaryWriter w, string proc, List<RpcParam> ps)
    {
        proc = proc.TrimEnd(' ').ToLowerInvariant();
        using var conn = pg.OpenConnection();
        using var tx = conn.BeginTransaction();
        var lookup = new NpgsqlCommand(
            "SELECT coalesce(proargnames, '{}') FROM pg_proc WHERE prokind = 'p' AND proname = $1", conn, tx);
        lookup.Parameters.Add(new NpgsqlParameter { Value = proc });
        if (lookup.ExecuteScalar() is not string[] declared)
            throw new InvalidOperationException($"Could not find stored procedure '{proc}'.");
        var call = new NpgsqlCommand { Connection = conn, Transaction = tx };
        var args = new List<string>();
        foreach (var p in ps.Where(p => (p.Status & 0x02) == 0))
        {
            string arg = p.Name.TrimStart('@').ToLowerInvariant();
            if (!declared.Contains(arg))
                throw new InvalidOperationException($"{p.Name} is not a parameter for procedure {proc}.");
            call.Parameters.Add(new NpgsqlParameter { NpgsqlDbType = NpgsqlDbType.Unknown, Value = (object?)p.Value ?? DBNull.Value });
            args.Add($"\"{arg}\" => ${call.Parameters.Count}");
        }
        call.CommandText = $"CALL \"{proc}\"({string.Join(", ", args)})";
        var outputs = new Dictionary<string, object?>();
        var cursors = new List<string>();
        using (var rd = call.ExecuteReader())
        {
            // Only the first row of the CALL is read, with its refcursor columns turned into
            // result sets; SQL Server instead streams whatever result sets the procedure selects.
            if (rd.Read())
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    if (rd.GetDataTypeName(i) != "refcursor") outputs[rd.GetName(i)] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                    else if (!rd.IsDBNull(i)) cursors.Add(rd.GetString(i));
                }
        }
        foreach (var cursor in cursors)
        {
            using var rd = new NpgsqlCommand($"FETCH ALL FROM \"{cursor.Replace("\"", "\"\"")}\"", conn, tx).ExecuteReader();
            ResultSet(w, rd);
        }
        tx.Commit();
        ushort ordinal = 0;
        foreach (var p in ps)
        {
            ordinal++;
            if ((p.Status & 0x01) == 0) continue;
            outputs.TryGetValue(p.Name.TrimStart('@').ToLowerInvariant(), out var value);
            w.Write((byte)0xAC); w.Write(ordinal); BVarChar(w, p.Name); w.Write((byte)0x01);
            w.Write(0u); w.Write((ushort)0x0001); w.Write(p.TypeInfo);
            WriteValue(w, p.Type, p.Max, value);
        }
        // No RETURNSTATUS token is written, so a procedure's return value never reaches the
        // client, although SQL Server sends one after each procedure call.
        Done(w, 0xFE, 0, 0);
    }

    static void ResultSet(BinaryWriter w, NpgsqlDataReader rd)
    {
        var cols = new (int Type, int Max)[rd.FieldCount];
        w.Write((byte)0x81); w.Write((ushort)cols.Length);
        for (int i = 0; i < cols.Length; i++)
        {
            var t = rd.GetFieldType(i);
            // Columns are typed from their .NET type, and any type not listed goes out as
            // unbounded Unicode text; SQL Server describes each column by its declared type.
            cols[i] = t == typeof(int) ? (0x26, 4) : t == typeof(long) ? (0x26, 8) : t == typeof(short) ? (0x26, 2)
                : t == typeof(bool) ? (0x68, 1) : t == typeof(double) ? (0x6D, 8) : t == typeof(float) ? (0x6D, 4)
                : t == typeof(decimal) ? (0x6E, 8) : t == typeof(DateTime) ? (0x6F, 8) : (0xE7, 0xFFFF);
            w.Write(0u); w.Write((ushort)0x0001); w.Write((byte)cols[i].Type);
            if (IsText((byte)cols[i].Type)) { w.Write((ushort)cols[i].Max); w.Write(Collation); }
            else w.Write((byte)cols[i].Max);
            BVarChar(w, rd.GetName(i));
        }
        long rows = 0;
        for (; rd.Read(); rows++)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < cols.Length; i++) WriteValue(w, (byte)cols[i].Type, cols[i].Max, rd.IsDBNull(i) ? null : rd.GetValue(i));
        }
        Done(w, 0xFF, 0x11, rows);
    }

    static bool IsText(byte type) => type is 0xE7 or 0xA7 or 0xEF or 0xAF;

    static Encoding TextEncoding(byte type) => type is 0xE7 or 0xEF ? Encoding.Unicode : Ansi;

    static string? ReadValue(BinaryReader r, byte type, int max)
    {
        if (IsText(type))
        {
            int len = r.ReadUInt16();
            return len == 0xFFFF ? null : TextEncoding(type).GetString(r.ReadBytes(len));
        }
        int size = r.ReadByte();
        if (size == 0) return null;
        return type switch
        {
            0x26 => (size == 1 ? r.ReadByte() : size == 2 ? r.ReadInt16() : size == 4 ? r.ReadInt32() : r.ReadInt64()).ToString(Inv),
            0x68 => r.ReadByte() != 0 ? "1" : "0",
            0x6D => size == 4 ? r.ReadSingle().ToString("R", Inv) : r.ReadDouble().ToString("R", Inv),
            0x6E => ((size == 4 ? r.ReadInt32() : (long)r.ReadInt32() << 32 | r.ReadUInt32()) / 10000m).ToString(Inv),
            _ => (size == 4 ? Epoch.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                : Epoch.AddDays(r.ReadInt32()).AddTicks(r.ReadUInt32() * 100000L / 3)).ToString("yyyy-MM-dd HH:mm:ss.fff", Inv),
        };
    }

    static void WriteValue(BinaryWriter w, byte type, int max, object? v)
    {
        if (IsText(type))
        {
            var text = v == null ? null : Convert.ToString(v, Inv)!;
            if (text != null && type is 0xEF or 0xAF) text = text.PadRight(type == 0xEF ? max / 2 : max);
            var bytes = text == null ? null : TextEncoding(type).GetBytes(text);
            if (max != 0xFFFF) { w.Write((ushort)(bytes?.Length ?? 0xFFFF)); w.Write(bytes ?? []); return; }
            if (bytes == null) { w.Write(ulong.MaxValue); return; }
            w.Write((ulong)bytes.Length);
            if (bytes.Length > 0) { w.Write(bytes.Length); w.Write(bytes); }
            w.Write(0);
            return;
        }
        if (v == null) { w.Write((byte)0); return; }
        w.Write((byte)max);
        switch (type)
        {
            case 0x26:
                long n = Convert.ToInt64(v, Inv);
                if (max == 1) w.Write((byte)n); else if (max == 2) w.Write((short)n); else if (max == 4) w.Write((int)n); else w.Write(n);
                break;
            case 0x68: w.Write((byte)(Convert.ToBoolean(v, Inv) ? 1 : 0)); break;
            case 0x6D: if (max == 4) w.Write(Convert.ToSingle(v, Inv)); else w.Write(Convert.ToDouble(v, Inv)); break;
            case 0x6E:
                long money = (long)decimal.Round(Convert.ToDecimal(v, Inv) * 10000m);
                if (max == 4) w.Write((int)money); else { w.Write((int)(money >> 32)); w.Write((uint)money); }
                break;
            default:
                var span = Convert.ToDateTime(v, Inv) - Epoch;
                if (max == 4) { w.Write((ushort)span.Days); w.Write((ushort)(span.TotalMinutes - span.Days * TimeSpan.MinutesPerDay)); }
                else { w.Write(span.Days); w.Write((uint)Math.Round((span.Ticks - span.Days * TimeSpan.TicksPerDay) * 3 / 100000.0)); }
                break;
        }
    }

    static void BVarChar(BinaryWriter w, string s)
    {
        w.Write((byte)s.Length);
        w.Write(Encoding.Unicode.GetBytes(s));
    }

    static void Done(BinaryWriter w, byte token, ushort status, long rows)
    {
        w.Write(token); w.Write(status); w.Write((ushort)0); w.Write(rows);
    }

    static void Error(BinaryWriter w, string message, string proc)
    {
        var msg = Encoding.Unicode.GetBytes(message.Length > 4000 ? message[..4000] : message);
        var server = Encoding.Unicode.GetBytes("stand-in");
        var name = Encoding.Unicode.GetBytes(proc);
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length + 1 + server.Length + 1 + name.Length + 4));
        // Every error carries the same number, state and severity, while SQL Server gives each
        // error its own number, such as a distinct one for an unknown procedure.
        w.Write(50000); w.Write((byte)1); w.Write((byte)16);
        w.Write((ushort)(msg.Length / 2)); w.Write(msg);
        w.Write((byte)(server.Length / 2)); w.Write(server);
        w.Write((byte)(name.Length / 2)); w.Write(name);
        w.Write(0);
        Done(w, 0xFE, 0x02, 0);
    }
}
