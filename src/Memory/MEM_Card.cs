using UnityEngine;
using UnityEngine.UI;

namespace Memory
{
    /// <summary>
    /// A card of the memory minigame; its Button calls OnClick. It shows its face while selected
    /// or found, its back otherwise.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class MEM_Card : MonoBehaviour
    {
        private Sprite m_face;
        private Sprite m_shape;
        private bool m_selected;
        private bool m_found;

        /// <summary>
        /// Deals the card face down.
        /// </summary>
        public void Init(Sprite face, Sprite shape)
        {
            m_face = face;
            m_shape = shape;
            m_found = false;
            Show(false);
        }

        public Sprite GetFace()
        {
            return m_face;
        }

        /// <summary>
        /// Turns the card and tells the handler; a found card does nothing.
        /// </summary>
        public void OnClick()
        {
            if (m_found)
            {
                return;
            }

            Show(!m_selected);
            MEM_Handler.Instance.OnCardSelected(this, m_selected);
        }

        /// <summary>
        /// Part of a found pair: stays face up.
        /// </summary>
        public void Success()
        {
            m_found = true;
            Show(true);
        }

        public void Failed()
        {
            Show(false);
        }

        void Show(bool selected)
        {
            m_selected = selected;
            GetComponent<Image>().sprite = selected ? m_face : m_shape;
        }
    }
}
