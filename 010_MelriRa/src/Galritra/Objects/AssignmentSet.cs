using System;
using System.Collections.Generic;
using Galritra.Messages;
using MelriRa.Properties;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Galritra.Objects
{
    /// <summary>
    /// A named set of links between surface objects and audio objects. Each link subscribes an
    /// audio object's SV to a surface object's status SV and the surface object's event SV to the
    /// audio SV, or, with all three SVs 0, connects the two objects under its connection code; the
    /// links are made when the set is activated and undone when it is deactivated.
    /// </summary>
    public class AssignmentSet
    {
        /// <summary>
        /// One link: the surface object and its SVs, the audio object and its SV.
        /// </summary>
        private class Assignment
        {
            public string SurfaceName;
            public string AudioName;
            public ushort AudioSvID;
            public ushort SurfaceEventSvID;
            public ushort SurfaceStatusSvID;
            public Message.eConnectionControlCodes ConnectionCode;
            public Message.eEventMode EventMode;
        }

        private readonly List<Assignment> m_Assignments = new List<Assignment>();
        private readonly DeviceManager m_DeviceManager;

        public AssignmentSet(string name, DeviceManager dm)
        {
            Name = name;
            m_DeviceManager = dm;
        }

        public string Name { get; set; }

        public bool Active { get; private set; }

        /// <summary>
        /// The channel strip the set is currently linked to, for sets that follow a strip.
        /// </summary>
        public int StripIndex { get; set; }

        private SurfaceDevice Device
        {
            get { return m_DeviceManager as SurfaceDevice; }
        }

        /// <summary>
        /// The connection code of a link to the audio rack's server.
        /// </summary>
        public const Message.eConnectionControlCodes ASSIGNMENT_SERVER_CONNECT = Message.eConnectionControlCodes.Connect;

        /// <summary>
        /// Adds a link whose event and status SV are the same.
        /// </summary>
        public void AddAssignment(string SurfaceName, string AudioName, ushort AudioSvID, ushort SurfaceSvID)
        {
            AddAssignment(SurfaceName, AudioName, AudioSvID, SurfaceSvID, SurfaceSvID);
        }

        public void AddAssignment(string SurfaceName, string AudioName, ushort AudioSvID, ushort SurfaceEventSvID, ushort SurfaceStatusSvID,
            Message.eConnectionControlCodes ConnectionCode = default(Message.eConnectionControlCodes), Message.eEventMode EventMode = default(Message.eEventMode))
        {
            m_Assignments.Add(new Assignment
            {
                SurfaceName = SurfaceName,
                AudioName = AudioName,
                AudioSvID = AudioSvID,
                SurfaceEventSvID = SurfaceEventSvID,
                SurfaceStatusSvID = SurfaceStatusSvID,
                ConnectionCode = ConnectionCode,
                EventMode = EventMode
            });
        }

        /// <summary>
        /// Adds a link and makes it at once.
        /// </summary>
        public void AddandActivateAssignment(string SurfaceName, string AudioName, ushort AudioSvID, ushort SurfaceEventSvID, ushort SurfaceStatusSvID,
            Message.eConnectionControlCodes ConnectionCode = default(Message.eConnectionControlCodes), Message.eEventMode EventMode = default(Message.eEventMode))
        {
            AddAssignment(SurfaceName, AudioName, AudioSvID, SurfaceEventSvID, SurfaceStatusSvID, ConnectionCode, EventMode);
            Assign(m_Assignments[m_Assignments.Count - 1]);
        }

        /// <summary>
        /// Undoes and removes the first link of that surface object. Returns 1 when one was
        /// removed, 0 when none is left.
        /// </summary>
        public int RemoveandDeactivateAssignment(string SurfaceName)
        {
            return RemoveFirst(a => a.SurfaceName == SurfaceName);
        }

        /// <summary>
        /// As above, only a link of that surface SV (event or status).
        /// </summary>
        public int RemoveandDeactivateAssignment(string SurfaceName, ushort SurfaceSvID)
        {
            return RemoveFirst(a => (a.SurfaceName == SurfaceName) && ((a.SurfaceEventSvID == SurfaceSvID) || (a.SurfaceStatusSvID == SurfaceSvID)));
        }

        private int RemoveFirst(Predicate<Assignment> match)
        {
            int index = m_Assignments.FindIndex(match);
            if (index < 0)
            {
                return 0;
            }
            UnAssign(m_Assignments[index]);
            m_Assignments.RemoveAt(index);
            return 1;
        }

        public void ActivateSet()
        {
            foreach (Assignment a in m_Assignments.ToArray())
            {
                Assign(a);
            }
            Active = true;
        }

        public void DeActivateSet()
        {
            if (Active)
            {
                foreach (Assignment a in m_Assignments.ToArray())
                {
                    UnAssign(a);
                }
            }
            Active = false;
        }

        /// <summary>
        /// Forgets every link; the links made are not undone.
        /// </summary>
        public void ClearSet()
        {
            m_Assignments.Clear();
        }

        /// <summary>
        /// Points the links of one audio object at another. Links of an active set are undone
        /// first; the caller activates the set again.
        /// </summary>
        public void RenameAudioChannel(string OldAudioName, string NewAudioName)
        {
            foreach (Assignment a in m_Assignments)
            {
                if (a.AudioName == OldAudioName)
                {
                    if (Active)
                    {
                        UnAssign(a);
                    }
                    a.AudioName = NewAudioName;
                }
            }
        }

        /// <summary>
        /// The audio object of the first link, or an empty string for an empty set.
        /// </summary>
        public string getFistAudioName()
        {
            return (m_Assignments.Count > 0) ? m_Assignments[0].AudioName : String.Empty;
        }

        private void Assign(Assignment a)
        {
            if (Device == null)
            {
                Logger.Write(String.Format("AssignmentSet {0}: no surface device", Name), ClassSettings.Default.ProcessName);
                return;
            }
            if (IsWholeObjectLink(a))
            {
                Device.AssignControlToAudio(a.SurfaceName, a.AudioName, a.ConnectionCode);
                return;
            }
            Device.AssignControlToAudio(a.SurfaceName, a.AudioName, a.AudioSvID, a.SurfaceEventSvID, a.SurfaceStatusSvID, a.EventMode);
        }

        private void UnAssign(Assignment a)
        {
            if (Device == null)
            {
                Logger.Write(String.Format("AssignmentSet {0}: no surface device", Name), ClassSettings.Default.ProcessName);
                return;
            }
            if (IsWholeObjectLink(a))
            {
                Device.UnAssignControlToAudio(a.SurfaceName, a.AudioName, a.ConnectionCode);
                return;
            }
            Device.UnAssignControlToAudio(a.SurfaceName, a.AudioName, a.AudioSvID, a.SurfaceEventSvID, a.SurfaceStatusSvID);
        }

        /// <summary>
        /// A link with no SV on either side joins the two objects as a whole, under its
        /// connection code (the layers' whole-strip links).
        /// </summary>
        private static bool IsWholeObjectLink(Assignment a)
        {
            return (a.AudioSvID == 0) && (a.SurfaceEventSvID == 0) && (a.SurfaceStatusSvID == 0);
        }
    }
}
