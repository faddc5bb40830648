/*
 * Serves as the base for panels opened from the terminal. Start hides the panel and blocks its
 * input, and ActivateTemplate shows it and makes it interactive, enabling its GameObject first if
 * needed.
 */
using UnityEngine;
using UnityEngine.UI;

 
	public class HydraTemplate : MonoBehaviour
	{
		[Header("Global Settings")]
		public float templateSizeWidth;
        public float templateSizeHeight;

		public string title;
		
		public RectTransform templateSize;
		public RectTransform moduleSize;

        public CanvasGroup grp;

        public virtual void Start()
        {
            grp.alpha = 0f;
            grp.interactable = false;
            grp.blocksRaycasts = false;
        }

        public void ResizeTemplate(Vector2 size)
        {
            // Sizes the module frame to the template plus a fixed margin, so an 800 by 500
            // template gives 825 by 610. The result depends only on templateSize and not on the
            // size argument.
            float marginWidth = 25f;
            float marginHeight = 110f;
            this.templateSize.sizeDelta = new Vector2(templateSize.sizeDelta.x, templateSize.sizeDelta.y);
            this.moduleSize.sizeDelta = new Vector2(templateSize.sizeDelta.x + marginWidth, templateSize.sizeDelta.y + marginHeight);

            Debug.Log("Resize");
        }

		public virtual void ActivateTemplate()
		{
			if(!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}
			grp.alpha = 1f;
			grp.blocksRaycasts = true;
			grp.interactable = true;
		}
    }
