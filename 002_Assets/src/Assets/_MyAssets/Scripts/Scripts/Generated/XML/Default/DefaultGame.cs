/*
 * XML-serializable form of a game, built from a GameResponse and holding the game's id and its
 * packs. The constructor converts each pack through the explicit DefaultGamePack cast and passes
 * the response on to ConvertToData; the explicit operator does the same. Deletion takes two steps:
 * ReadyForDeletion marks an item, and RemoveItemsReadyForDeletion later drops the marked packs and
 * asks the remaining ones to prune their own items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

namespace Valtelor
{
    [Serializable]
    [XmlRoot("Game")]
    public class DefaultGame : ResponseConverter<GameResponse>, IDeletable
    {
        public DefaultGame() {}

        public DefaultGame(GameResponse game)
        {
            // A null response leaves the defaults: gameId 0 and an empty pack list.
            if (game != null)
            {
                this.gameId = game.gameId;

                if (game.packs != null && game.packs.items != null)
                {
                    foreach (PackResponse item in game.packs.items)
                    {
                        this.packs.Add((DefaultGamePack) item);
                    }
                    // hasMoreResults is copied only when the response carries a pack page.
                    this.hasMoreResults = game.packs.hasMoreResults;
                }
                this.ConvertToData(game);
            }
        }

        [XmlElement("gameId", Type = typeof (int))]
        public int gameId;

        [XmlArray("packs")]
        public List<DefaultGamePack> packs = new List<DefaultGamePack>();

        public DefaultGamePack getPackById(int packId)
        {
            // Returns the first pack with that id, or the default value when none matches.
            return packs.Find(delegate(DefaultGamePack obj)
                                  {
                                      return obj.packId == packId;
                                  });
        }

        [XmlElement("readyForDeletion", Type = typeof (bool))]
        public bool readyForDeletion = false;
        public void RemoveItemsReadyForDeletion()
        {
            // Marked packs are removed first, so the loop below prunes only the packs that remain.
            packs.RemoveAll(delegate(DefaultGamePack obj)
                                {
                                    if (obj.ReadyForDeletion)
                                    {
                                        Debug.Log(string.Format("Pack: {0} has been deleted!", obj.title));
                                        return true;
                                    }
                                    return false;
                                });
            foreach (DefaultGamePack pack in packs)
            {
                pack.RemoveItemsReadyForDeletion();
            }
        }

        public bool ReadyForDeletion
        {
            get { return this.readyForDeletion; }
            set
            {
                if (value)
                {
                    Debug.Log(string.Format("Game: {0} is scheduled for deletion", this.title));
                }
                this.readyForDeletion = value;
            }
        }

        /// <summary>
        /// Never returns null: a null response gives an empty DefaultGame.
        /// </summary>
        public static explicit operator DefaultGame(GameResponse game) {
            DefaultGame gameData = new DefaultGame(game);
            return gameData;
        }

    }
}
