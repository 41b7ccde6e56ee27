/*
 * Builds a Simple MAPI message from the collected recipients and attachments, then passes it to
 * MAPISendMail so that the mail client opens its compose window. AddRecipientTo and AddAttachment
 * fill two instance lists. SendMailPopup copies those lists into unmanaged descriptor arrays,
 * makes the call, and frees the arrays in a finally block whether the call returns or throws.
 * Nothing here clears the lists, so a second SendMailPopup on the same instance sends the earlier
 * recipients and files again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelroFen.GUI
{
    /// <summary>
    /// Hands a mail to the user's mail client through Simple MAPI (MAPISendMail in mapi32.dll):
    /// collect the recipients and attachments, then SendMailPopup opens the client's compose
    /// window with them.
    /// </summary>
    public class MAPI
    {
        #region Simple MAPI declarations

        [DllImport("mapi32.dll")]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// Combined at the call, these flags let MAPI prompt for a logon when no session exists,
        /// and make it show the compose dialog instead of sending at once.
        /// </summary>
        private const int MAPI_LOGON_UI = 0x00000001;
        private const int MAPI_DIALOG = 0x00000008;
        private const int MAPI_TO = 1;

        /// <summary>
        /// With Sequential layout, the field order must match the native MAPI struct, so reordering
        /// or adding fields corrupts the call. Strings are marshalled as ANSI char pointers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }

        #endregion

        private List<MapiRecipDesc> recipients = new List<MapiRecipDesc>();
        private List<string> attachments = new List<string>();

        /// <summary>
        /// Adds a file to send with the mail.
        /// </summary>
        public void AddAttachment(string path)
        {
            attachments.Add(path);
        }

        /// <summary>
        /// Adds an address to the mail's To line.
        /// </summary>
        public void AddRecipientTo(string address)
        {
            MapiRecipDesc recip = new MapiRecipDesc();
            recip.recipClass = MAPI_TO;
            recip.name = address;
            // The display name stays the bare address, and the "SMTP:" prefix marks the address
            // field as an SMTP address.
            recip.address = "SMTP:" + address;
            recipients.Add(recip);
        }

        /// <summary>
        /// Opens the mail client's compose window with the subject, body, recipients and
        /// attachments. Returns MAPISendMail's code: 0 on success.
        /// </summary>
        public int SendMailPopup(string subject, string body)
        {
            MapiMessage msg = new MapiMessage();
            msg.subject = subject;
            msg.noteText = body;
            msg.recipCount = recipients.Count;
            msg.recips = ToBlock(recipients);
            List<MapiFileDesc> files = new List<MapiFileDesc>();
            foreach (string path in attachments)
            {
                MapiFileDesc file = new MapiFileDesc();
                // A position of -1 tells MAPI not to place the attachment at a point in the body
                // text.
                file.position = -1;
                file.path = path;
                // Only the file name is shown to the recipient; for example, "C:\tmp\a.ics"
                // becomes "a.ics".
                file.name = System.IO.Path.GetFileName(path);
                files.Add(file);
            }
            msg.fileCount = files.Count;
            msg.files = ToBlock(files);
            try
            {
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, msg, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            finally
            {
                // These counts must equal the ones ToBlock used, so that each marshalled string
                // gets freed.
                FreeBlock<MapiRecipDesc>(msg.recips, recipients.Count);
                FreeBlock<MapiFileDesc>(msg.files, files.Count);
            }
        }

        /// <summary>
        /// Lays the descriptors out one after another in unmanaged memory, as MAPI reads arrays.
        /// </summary>
        private static IntPtr ToBlock<T>(List<T> items)
        {
            // An empty list yields a null pointer, and its count field is 0, so MAPI sees no
            // array; FreeBlock skips a null pointer.
            if (items.Count == 0)
            {
                return IntPtr.Zero;
            }
            int size = Marshal.SizeOf(typeof(T));
            IntPtr block = Marshal.AllocHGlobal(size * items.Count);
            for (int i = 0; i < items.Count; i++)
            {
                // Item i goes at offset i * size; for example, with a size of 24, item 2 starts at
                // byte 48. fDeleteOld is false because the fresh block holds no earlier structures
                // to free.
                Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
            }
            return block;
        }

        private static void FreeBlock<T>(IntPtr block, int count)
        {
            if (block == IntPtr.Zero)
            {
                return;
            }
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                // This frees the string copies that StructureToPtr allocated, before FreeHGlobal
                // releases the block itself.
                Marshal.DestroyStructure(new IntPtr(block.ToInt64() + i * size), typeof(T));
            }
            Marshal.FreeHGlobal(block);
        }
    }
}
