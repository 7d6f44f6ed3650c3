// Stand-in for the transcoding server the admin program administers: the farm of render nodes it
// commands (two loopback addresses of this machine).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace TranscodeServerStub
{
    public partial class StubServer
    {
        class Node
        {
            public string IP;
            public bool Enabled = true, ServerEnabled = true;
            public int Slots = 1, Priority = 5, ServerSlots = 1, ServerPriority = 5;
        }

        readonly List<Node> nodes = new List<Node> { new Node { IP = "127.0.0.1" }, new Node { IP = "127.0.0.2" } };

        int Running(Node node) => jobs.Count(j => j.AgentIP == node.IP && (j.State == "NEX_JOB_STARTED" || j.State == "NEX_JOB_PAUSED"));

        // The enabled node of highest priority with a free slot, or null.
        Node FreeNode() => nodes.Where(n => n.Enabled && n.ServerEnabled && Running(n) < Math.Min(n.Slots, n.ServerSlots))
            .OrderByDescending(n => n.ServerPriority).ThenBy(Running).FirstOrDefault();

        string FarmList()
        {
            lock (sync)
                return Ok("<FarmList NrOfAgents.DWD=\"" + nodes.Count + "\"" + string.Concat(nodes.Select((n, i) => " AgentIP_" + i + "=\"" + n.IP + "\"")) + "/>");
        }

        string NodeCommand(XmlElement cmd)
        {
            string command = cmd?.GetAttribute("Command");
            lock (sync)
            {
                var node = nodes.FirstOrDefault(n => n.IP == cmd?.GetAttribute("NodeIP"));
                if (node == null) return Fail("No node " + cmd?.GetAttribute("NodeIP") + " for NodeCommand " + command);
                switch (command)
                {
                    case "GetProperties":
                        return Ok("<NodeProperties Version=\"Transcode node stand-in ver. 1.0.0\" Tags=\"\" MandatoryTags=\"\"/>");
                    case "GetNodeStatus":
                        return Ok("<NodeStatus Enabled.DWD=\"" + (node.Enabled ? 1 : 0) + "\" Slots.DWD=\"" + node.Slots + "\" Priority.DWD=\"" + node.Priority + "\"/>");
                    case "GetServerNodeStatus":
                        return Ok("<ServerNodeStatus Enabled.DWD=\"" + (node.ServerEnabled ? 1 : 0) + "\" Slots.DWD=\"" + node.ServerSlots + "\" Priority.DWD=\"" +
                            node.ServerPriority + "\" FreeSlots.DWD=\"" + Math.Max(0, node.ServerSlots - Running(node)) + "\"/>");
                    case "SetServerNodeStatus":
                    case "SetNodeStatus":
                        bool server = command == "SetServerNodeStatus";
                        var status = cmd[server ? "ServerNodeStatus" : "NodeStatus"];
                        if (status == null || !int.TryParse(status.GetAttribute("Slots.DWD"), out int slots) || slots < 0 ||
                            !int.TryParse(status.GetAttribute("Priority.DWD"), out int priority))
                            return Fail(command + " needs Enabled.DWD, Slots.DWD and Priority.DWD");
                        bool enabled = status.GetAttribute("Enabled.DWD") == "1";
                        if (server) { node.ServerEnabled = enabled; node.ServerSlots = slots; node.ServerPriority = priority; }
                        else { node.Enabled = enabled; node.Slots = slots; node.Priority = priority; }
                        break;
                    case "Reboot":
                        foreach (var job in jobs.Where(j => j.AgentIP == node.IP && (j.State == "NEX_JOB_STARTED" || j.State == "NEX_JOB_PAUSED")))
                            Requeue(job);
                        Console.WriteLine("Rebooted node {0}", node.IP);
                        break;
                    default: return Fail("Unknown NodeCommand " + command);
                }
                return Ok("");
            }
        }
    }
}
