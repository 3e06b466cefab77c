/*
 * Maps sound-effect types to clips through an inspector list. GetClipsOfType gathers, in list
 * order, every non-null clip for a type.
 */
using UnityEngine;
using System;

[AddComponentMenu("RaceV2/Audio/Sound Effect Config")]
public class yySoundEffectConfig : MonoBehaviour
{
    [Serializable]
    public class ConfigItem
    {
        public ESoundEffectType type;
        public AudioClip clip;
    }

    public ConfigItem[] items;

    public AudioClip[] GetClipsOfType(ESoundEffectType type)
    {
        if (items == null)
        {
            return null;
        }

        if (items.Length <= 0)
        {
            return null;
        }

        BetterList<AudioClip> listClip = new BetterList<AudioClip>();

        for (int i = 0; i < items.Length; i++)
        {
            ConfigItem item = items[i];
            if (item != null)
            {
                if (item.type == type)
                {
                    if (item.clip != null)
                    {
                        listClip.Add(item.clip);
                    }
                }
            }
        }

        // Callers get null rather than an empty array when the list is null or empty, or when no
        // clip matches.
        if (listClip.size <= 0)
        {
            return null;
        }

        return listClip.ToArray();
    }
}
