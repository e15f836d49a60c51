/*
 * A sound effect asset that holds a list of simple sounds and picks one each time NextSound is
 * read. It picks them in order, at random, at random without repeating the last pick, or shuffled
 * so each sound plays once per round. The picking state lives in private fields that are not
 * serialized, so it changes as a side effect of every read and persists between reads.
 */
using System.Collections.Generic;
using Jalvifen.Framework;
using UnityEngine;

namespace Jalvifen.Audio
{
    [CreateAssetMenu(menuName = "Jalvifen/SoundFx Sequence")]
    public class SoundFxSequence : SoundFx
    {
        private enum SequenceType
        {
            Ordered,
            Random,
            RandomNoDouble,
            Shuffled
        }

        [SerializeField] private SequenceType sequenceType;

        [Header("Ordered Sequence Settings")]
        [SerializeField] private bool startFromRandom;

        /// <summary>
        /// -1 means nothing has been picked yet, so the next increment or comparison treats the
        /// first call as a fresh start.
        /// </summary>
        private int index = -1;
        private int previousIndex = -1;

        private int   shuffledIndex = 0;
        private int[] shuffledIndexes = null;
        
        [HideInInspector] public List<SoundFxSimple> soundFxSimpleList = new List<SoundFxSimple>();

        public int SimpleListCount
        {
            get
            {
                return soundFxSimpleList == null ? 0 : soundFxSimpleList.Count;
            }
        }

        public SoundFxSimple NextSound
        {
            get
            {
                if (soundFxSimpleList == null || soundFxSimpleList.Count == 0)
                {
                    return null;
                }

                switch (sequenceType)
                {
                    case SequenceType.Ordered:
                        return getOrdered();
                    case SequenceType.Random:
                        return getRandom();
                    case SequenceType.RandomNoDouble:
                        return getRandomNoDouble();
                    case SequenceType.Shuffled:
                        return getShuffled();
                    default:
                        return getOrdered();
                }
            }
        }

        private SoundFxSimple getOrdered()
        {
            // With startFromRandom set, the first call seeds a random index and the increment
            // below moves one past it. With 4 sounds and a seed of 3, the first sound returned is
            // index 0.
            if (startFromRandom && index == -1)
            {
                index = Random.Range(0, soundFxSimpleList.Count);
            }

            index = (index + 1) % soundFxSimpleList.Count;
            return soundFxSimpleList[index];
        }

        private SoundFxSimple getRandom()
        {
            return soundFxSimpleList[Random.Range(0, soundFxSimpleList.Count)];
        }

        private SoundFxSimple getRandomNoDouble()
        {
            if (soundFxSimpleList.Count == 1)
            {
                return soundFxSimpleList[0];
            }

            // Seeding i with previousIndex forces at least one draw, and the loop keeps drawing
            // until the result differs from the last pick. On the first call previousIndex is -1,
            // so any draw is accepted.
            int i = previousIndex;
            while (i == previousIndex)
            {
                i = Random.Range(0, soundFxSimpleList.Count);
            }

            previousIndex = i;
            return soundFxSimpleList[i];
        }

        private SoundFxSimple getShuffled()
        {
            // The index array is built on first use with one entry per sound, 0 to Count-1, and
            // then passed through ShuffleArray.
            if (shuffledIndexes == null)
            {
                shuffledIndexes = new int[soundFxSimpleList.Count];
                for (int i = 0; i < shuffledIndexes.Length; i++)
                {
                    shuffledIndexes[i] = i;
                }

                shuffledIndex = -1;
                shuffledIndexes = shuffledIndexes.ShuffleArray();
            }
            else if (shuffledIndex >= shuffledIndexes.Length - 1)
            {
                // Once the last entry of a round has been used, the order goes through
                // ShuffleArray again and restarts. With 3 sounds, each group of three reads covers
                // every sound once.
                shuffledIndex = -1;
                shuffledIndexes = shuffledIndexes.ShuffleArray();
            }

            shuffledIndex++;

            return soundFxSimpleList[shuffledIndexes[shuffledIndex]];
        }
    }
}
