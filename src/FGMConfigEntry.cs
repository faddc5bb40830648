/*
 * Shows one firewall rule as six input fields and turns it back into a command. SetData fills the
 * text and lock state of each field from JSON. GetDataAsCommand then puts into a dictionary only
 * the fields left unlocked, so the user can change only the unlocked ones.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class FGMConfigEntry : MonoBehaviour
{
    public CustomInputField access, protocol, source, sourcePort, destination, destinationPort;

    public bool interactable;

    public void SetData(JSONNode d)
    {
        // When the entry is not interactable, every field is forced locked and the per-field
        // "locked" flags are ignored.
        interactable = d["interactable"].AsBool;

        // The isLocked values set here take effect because FGMTemplate calls SetData right after
        // Instantiate, before the field's Start runs.
        access.field.text = d["access"]["value"].Value;
        access.isLocked = interactable ? d["access"]["locked"].AsBool : true;

        protocol.field.text = d["protocol"]["value"].Value;
        protocol.isLocked = interactable ? d["protocol"]["locked"].AsBool : true;

        source.field.text = d["source"]["value"].Value;
        source.isLocked = interactable ? d["source"]["locked"].AsBool : true;

        sourcePort.field.text = d["source_port"]["value"].Value;
        sourcePort.isLocked = interactable ? d["source_port"]["locked"].AsBool : true;

        destination.field.text = d["destination"]["value"].Value;
        destination.isLocked = interactable ? d["destination"]["locked"].AsBool : true;

        destinationPort.field.text = d["destination_port"]["value"].Value;
        destinationPort.isLocked = interactable ? d["destination_port"]["locked"].AsBool : true;
    }

    public Dictionary<string, string> GetDataAsCommand()
    {
        // The "command" key is always present. FGMTemplate.ValidationComplete adds "target"
        // afterwards, which would throw on Add if that key were ever already here.
        Dictionary<string, string> p = new Dictionary<string, string>();
        p.Add("command", "fgm-config");

        if(!access.isLocked)
        {
            p.Add("access", access.field.text);
        }

        if (!protocol.isLocked)
        {
            p.Add("protocol", protocol.field.text);
        }

        if (!source.isLocked)
        {
            p.Add("source", source.field.text);
        }

        if (!sourcePort.isLocked)
        {
            p.Add("source_port", sourcePort.field.text);
        }

        if (!destination.isLocked)
        {
            p.Add("destination", destination.field.text);
        }

        if (!destinationPort.isLocked)
        {
            p.Add("destination_port", destinationPort.field.text);
        }

        return p;
    }
}
