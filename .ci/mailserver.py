#!/usr/bin/python3
"""The mail server on this machine for the game's support mail (Debian's python3-aiosmtpd; run
.ci/mail-setup first, as root, for it and its certificate).

Listens on SUPPORT_SMTP (host:port, default localhost:2525), offers STARTTLS with the certificate
in /etc/ssl/mail-game, and takes a message only after STARTTLS and a login with the host's test
account (host/EntryScene.Mail.cs). Each message is kept in the Maildir SUPPORT_MAILDIR (default:
mail-game in the temp folder), a file in its new/ folder.
"""
import asyncio, os, ssl, tempfile
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import SMTP, AuthResult, LoginPassword, syntax

USER, PASSWORD = b"game@localhost", b"game-test-password"
host, port = os.environ.get("SUPPORT_SMTP", "localhost:2525").rsplit(":", 1)
maildir = os.environ.get("SUPPORT_MAILDIR", os.path.join(tempfile.gettempdir(), "mail-game"))

tls = ssl.create_default_context(ssl.Purpose.CLIENT_AUTH)
tls.load_cert_chain("/etc/ssl/mail-game/cert.pem", "/etc/ssl/mail-game/key.pem")

def login(server, session, envelope, mechanism, data):
    ok = isinstance(data, LoginPassword) and (data.login, data.password) == (USER, PASSWORD)
    return AuthResult(success=ok, handled=False)  # unhandled: the server answers 535 on a wrong login

class Server(SMTP):
    # Mechanism names are case-insensitive (RFC 4954); .NET's SmtpClient sends "AUTH login".
    @syntax("AUTH <mechanism>")
    async def smtp_AUTH(self, arg):
        mechanism, _, rest = (arg or "").partition(" ")
        await super().smtp_AUTH((mechanism.upper() + " " + rest).strip())

handler = Mailbox(maildir)
loop = asyncio.new_event_loop()
loop.run_until_complete(loop.create_server(lambda: Server(handler, hostname=host, tls_context=tls,
    require_starttls=True, auth_required=True, authenticator=login), host, int(port)))
print("mail server on %s:%s, mail in %s" % (host, port, maildir), flush=True)
loop.run_forever()
