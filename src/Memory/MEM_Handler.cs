/*
 * Memory card minigame on a UI panel. Enabling the object deals a fresh round: the card slots are
 * shuffled so that each definition's two sprites land on two random slots, and the chances equal
 * the number of check marks. Cards report selection through OnCardSelected. It matches pairs,
 * removes a chance and hides a check mark per mismatch, and ends the game on the last pair or the
 * last chance. OnEndButton then either closes the minigame and returns the camera through the
 * Interactable, or deals again.
 */
using UnityEngine;
using UnityEngine.UI;
using PELMEVEL.Game;
using System.Collections.Generic;
using PELMEVEL.Common;

namespace Memory
{
    public class MEM_Handler : Singleton<MEM_Handler>
    {
        /// <summary>
        /// Each definition is one pair, so m_cards must hold at least twice as many cards as there
        /// are definitions.
        /// </summary>
        public MEM_CardDef[] m_cardDefs;

        public GameObject m_cardModel;
        public Sprite m_cardShape;

        public RectTransform m_container;

        public MEM_Card[] m_cards;

        public GameObject[] m_checkMarks;

        public GameObject m_endDialog;
        public Text m_endText;
        public Text m_endButtonText;

        /// <summary>
        /// May stay null; OnEndButton then only hides the minigame.
        /// </summary>
        public Interactable Interactable { get; set; }

        private RectTransform m_tr;
        private MEM_Card m_selectedCard;
        private int m_pairFound;
        private int m_chances;

        protected override void Awake()
        {
            base.Awake();

            // Se è stato aggiunto un interactable significa che c'è un Level
            if (LevelBehaviour.HasInstance)
            {
                LevelBehaviour.Instance.SetMemoryHandler(this);
            }

            m_tr = GetComponent<RectTransform>();

            if (m_container == null)
            {
                // Falls back to a direct child named Container.
                m_container = m_tr.Find("Container") as RectTransform;
            }
        }

        protected override void OnEnable()
        {
            m_container.gameObject.SetActive(true);
            StartGame();
        }

        protected override void OnDisable()
        {
            CloseGame();
        }

        void StartGame()
        {
            m_selectedCard = null;
            m_pairFound = 0;
            // One chance per check mark: with three marks, the third mismatch loses.
            m_chances = m_checkMarks.Length;
            m_endDialog.SetActive(false);

            foreach (GameObject check in m_checkMarks)
            {
                check.SetActive(true);
            }

            if (m_container != null)
            {
                // Lista degli ID carte
                // Mano a mano che le assegnamo per evitare duplicati le andiamo a togliere

                // 1
                List<int> l_ids = new List<int>();
                // Slot ids run from 0 to 2n-1 for n definitions, so 3 definitions give ids 0 to 5.
                for (int i = 0; i < m_cardDefs.Length; ++i)
                {
                    l_ids.Add(i * 2);
                    l_ids.Add(i * 2 + 1);
                }

                // 2
                int l_firstId;
                int l_secondId;
                int l_nextIndex;
                foreach (MEM_CardDef c in m_cardDefs)
                {
                    // Prima carta
                    l_nextIndex = Random.Range(0, l_ids.Count);
                    l_firstId = l_ids[l_nextIndex];
                    l_ids.RemoveAt(l_nextIndex);
                    AddCard(m_cards[l_firstId], c.m_first);

                    // Seconda Carta
                    l_nextIndex = Random.Range(0, l_ids.Count);
                    l_secondId = l_ids[l_nextIndex];
                    l_ids.RemoveAt(l_nextIndex);
                    AddCard(m_cards[l_secondId], c.m_second);
                }
            }
        }

        void AddCard(MEM_Card card, Sprite sprite)
        {
            card.Init(sprite, m_cardShape);
        }

        /// <summary>
        /// Two faces pair when both belong to the same definition; the first definition holding
        /// both decides.
        /// </summary>
        bool ArePaired(MEM_Card c1, MEM_Card c2)
        {
            Sprite l_c1Face = c1.GetFace();
            Sprite l_c2Face = c2.GetFace();

            foreach (MEM_CardDef def in m_cardDefs)
            {
                if ((l_c1Face == def.m_first || l_c1Face == def.m_second))
                {
                    if ((l_c2Face == def.m_first || l_c2Face == def.m_second))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public void RemoveChance()
        {
            m_chances--;
            // Check marks are hidden from the last one down, and this guard keeps a call made
            // after reaching zero from indexing -1.
            if (m_chances >= 0)
            {
                m_checkMarks[m_chances].SetActive(false);
            }

            // With three marks, the third mismatch leaves 0, hides mark 0 and ends the game as a
            // loss.
            if (m_chances <= 0)
            {
                Debug.Log("Game Over!");

                GameEnd();
            }
        }

        bool IsCompleted()
        {
            return m_pairFound >= m_cardDefs.Length;
        }

        public void OnCardSelected(MEM_Card card, bool selected)
        {
            if (selected)
            {
                // Se hai già selzionato una carta e non è quella corrente si riempi
                if (m_selectedCard && card != m_selectedCard)
                {
                    if (ArePaired(m_selectedCard, card))
                    {
                        // SUCCESS
                        m_selectedCard.Success();
                        card.Success();

                        m_pairFound++;

                        m_selectedCard = null;

                        // Quando non abbiamo più coppie Win!!!
                        if (IsCompleted())
                        {
                            Debug.Log("GameEnd : Success !!!!!!!!!");
                            GameEnd();
                        }
                    }
                    else
                    {
                        // A mismatch costs a chance before the cards flip back, so on the last
                        // chance GameEnd has already shown the losing dialog.
                        RemoveChance();

                        // FAILED
                        m_selectedCard.Failed();
                        card.Failed();

                        // Both cards are face down again, so neither stays selected.
                        m_selectedCard = null;
                    }
                }
                else
                {
                    // Reached on a first pick, and also when the already selected card reports
                    // selection again; either way it becomes the pending card.
                    m_selectedCard = card;
                }
            }
            else if (card == m_selectedCard)
            {
                m_selectedCard = null;
            }
        }

        void CloseGame()
        {

        }

        private void GameEnd()
        {
            // Chances above zero can only remain here after the last pair was found, so they mean
            // a win.
            if (m_chances > 0)
            {
                m_endText.text = "You Win !!!";
                m_endButtonText.text = "Continue";
            }
            else
            {
                m_endText.text = "You Loose,\nTry again";
                m_endButtonText.text = "Restart";
            }

            m_endDialog.SetActive(true);
        }

        public void OnEndButton()
        {
            // The dialog appears only through GameEnd, so chances above zero here mean the round
            // was won.
            if (m_chances > 0)
            {
                // Deactivating runs OnDisable first; the camera then eases back through
                // CloseInteraction.
                gameObject.SetActive(false);

                if (Interactable != null)
                {
                    Interactable.CloseInteraction();

                    // Controllo Del completamento del MiniGioco
                    if (IsCompleted())
                    {
                        LevelHelper.DoMinigameWinCondition(Locator.Type.Kitchen, Interactable);
                    }
                }
            }
            else
            {
                // Reset dell minigame
                CloseGame();
                // Deals a new round in place with all chances and check marks restored.
                StartGame();
            }
        }
    }
}
