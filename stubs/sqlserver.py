# Stand-in for SQL Server (not the real server): speaks enough TDS for System.Data.SqlClient
# (PRELOGIN, LOGIN7 and the RPC calls of Pagination_Currency and Pagination_Currency_Ext)
# and does the paging in an in-memory SQLite database loaded from a SQL script.
# Use: python3 stubs/sqlserver.py SEED COMMAND...  (runs COMMAND with SqlConn pointing here)
import os, socket, sqlite3, struct, subprocess, sys, threading

COLLATION = bytes.fromhex('0904d00034')
db = sqlite3.connect(':memory:', check_same_thread=False)
db.executescript(open(sys.argv[1], encoding='utf-8').read())
lock = threading.Lock()

def bvarchar(s):
    return bytes([len(s)]) + s.encode('utf-16-le')

def nvarchar(v):
    b = v.encode('utf-16-le')
    return struct.pack('<H', len(b)) + b

def read_message(conn):
    data = b''
    while True:
        head = conn.recv(8, socket.MSG_WAITALL)
        if len(head) < 8:
            return None, None
        kind, status, length = struct.unpack('>BBH', head[:4])
        data += conn.recv(length - 8, socket.MSG_WAITALL)
        if status & 1:
            return kind, data

def send(conn, data):
    for i in range(0, max(len(data), 1), 4088):
        part = data[i:i + 4088]
        last = 1 if i + 4088 >= len(data) else 0
        conn.sendall(struct.pack('>BBHHBB', 4, last, len(part) + 8, 0, 1, 0) + part)

def parse_rpc(data):
    pos = struct.unpack_from('<I', data)[0]
    n = struct.unpack_from('<H', data, pos)[0]
    proc = data[pos + 2:pos + 2 + 2 * n].decode('utf-16-le')
    pos += 4 + 2 * n
    params = []
    while pos < len(data):
        n = data[pos]
        name = data[pos + 1:pos + 1 + 2 * n].decode('utf-16-le')
        pos += 2 + 2 * n
        kind = data[pos]
        if kind == 0xE7:
            pos += 8
            n = struct.unpack_from('<H', data, pos)[0]
            value = None if n == 0xFFFF else data[pos + 2:pos + 2 + n].decode('utf-16-le')
            pos += 2 + (0 if n == 0xFFFF else n)
        else:
            n = data[pos + 2]
            value = struct.unpack_from('<i', data, pos + 3)[0] if n else None
            pos += 3 + n
        params.append((name, value))
    return proc, params

def page(proc, p):
    if proc not in ('Pagination_Currency', 'Pagination_Currency_Ext'):
        raise sqlite3.Error("Could not find stored procedure '%s'." % proc)
    tables, fields = p['@TableName'], p['@Fields']
    if proc.endswith('_Ext'):
        tables += ' INNER JOIN ' + p['@JoinTableName']
        fields += ', ' + p['@JoinFields']
    where = ' FROM %s WHERE %s' % (tables, p['@sqlWhere'] or '1=1')
    with lock:
        count = db.execute('SELECT COUNT(*)' + where).fetchone()[0]
        cur = db.execute('SELECT %s%s ORDER BY %s LIMIT ? OFFSET ?' % (fields, where, p['@sqlSort'] or p['@PKName']),
                         (p['@PageSize'], (p['@IndexPage'] - 1) * p['@PageSize']))
        return count, [d[0] for d in cur.description], cur.fetchall()

def reply_rpc(data):
    proc, params = parse_rpc(data)
    try:
        count, names, rows = page(proc, dict(params))
    except sqlite3.Error as e:
        msg = str(e)
        body = struct.pack('<iBBH', 50000, 1, 16, len(msg)) + msg.encode('utf-16-le') + bvarchar('stub') + bvarchar(proc) + struct.pack('<i', 1)
        return b'\xaa' + struct.pack('<H', len(body)) + body + b'\xfe' + struct.pack('<HHQ', 2, 0, 0)
    ints = [all(isinstance(r[i], int) or r[i] is None for r in rows) for i in range(len(names))]
    out = b'\x81' + struct.pack('<H', len(names))
    for name, isint in zip(names, ints):
        out += struct.pack('<IH', 0, 1) + (b'\x26\x08' if isint else b'\xe7\x40\x1f' + COLLATION) + bvarchar(name)
    for row in rows:
        out += b'\xd1'
        for value, isint in zip(row, ints):
            if value is None:
                out += b'\x00' if isint else b'\xff\xff'
            else:
                out += b'\x08' + struct.pack('<q', value) if isint else nvarchar(str(value))
    out += b'\xff' + struct.pack('<HHQ', 0x10, 0xC1, len(rows)) + b'\x79' + struct.pack('<i', 0)
    i = [name for name, _ in params].index('@RecordCount')
    out += b'\xac' + struct.pack('<H', i) + bvarchar('@RecordCount') + struct.pack('<BIH', 1, 0, 0) + b'\x26\x04\x04' + struct.pack('<i', count)
    return out + b'\xfe' + struct.pack('<HHQ', 0, 0, 0)

def serve(conn):
    with conn:
        while True:
            kind, data = read_message(conn)
            if kind is None:
                return
            if kind == 0x12:
                send(conn, bytes.fromhex('00000b0006 0100110001 ff 0f0000000000 02'))
            elif kind == 0x10:
                ack = struct.pack('<B4s', 1, bytes.fromhex('74000004')) + bvarchar('stub') + bytes(4)
                send(conn, b'\xe3\x08\x00\x07\x05' + COLLATION + b'\x00\xad' + struct.pack('<H', len(ack)) + ack
                     + b'\xfd' + struct.pack('<HHQ', 0, 0, 0))
            elif kind == 0x03:
                send(conn, reply_rpc(data))

server = socket.socket()
server.bind(('127.0.0.1', 0))
server.listen()

def accept():
    while True:
        threading.Thread(target=serve, args=(server.accept()[0],), daemon=True).start()

threading.Thread(target=accept, daemon=True).start()
env = dict(os.environ, SqlConn='Server=127.0.0.1,%d;User Id=sa;Password=sa;Encrypt=false' % server.getsockname()[1])
sys.exit(subprocess.run(sys.argv[2:], env=env).returncode)
