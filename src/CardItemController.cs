/*
 * Represents one card sprite whose animations run through the TweenPosition, TweenScale and
 * TweenRotation components on the same GameObject, so those components must be present. show
 * stores the face sprite name and a click callback and says whether the card starts face up.
 * Opening or closing a card squashes its X scale to zero, swaps between the face sprite and
 * "Back", then restores the scale. The Opened and Closed flags make each flip happen once until
 * show resets them.
 */
using System.Collections;
using UnityEngine;

public class CardItemController : MonoBehaviour
{

    public UISprite Background;
	public UILabel lblName;

    [HideInInspector]
    private string BackgroundSpriteName = "Back";

    //=== Properties ===
	public EndCallback ActionWhenClick { get; set; }
	public bool Opened { get; set; }
	public bool Closed { get; set; }
	public Vector3 ParentPosition { get; set; }

	//=== Methods ===
	public void init() {
		this.gameObject.SetActive(true);
		this.gameObject.transform.position = Vector3.zero;	
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localScale = Vector3.one;
		this.gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

		TweenPosition tween_position = this.gameObject.GetComponent<TweenPosition>();
		tween_position.enabled = false;
		TweenScale tween_scale = this.gameObject.GetComponent<TweenScale>();
		tween_scale.enabled = false;
		TweenRotation tween_rotation = this.gameObject.GetComponent<TweenRotation>();
		tween_rotation.enabled = false;
	}

	public void show(string sprite_name = "", bool open = false, 
		EndCallback callback = null, Vector3 parent_position = default(Vector3)) 
	{
        this.gameObject.SetActive(true);
		this.BackgroundSpriteName = sprite_name;
		this.Background.spriteName = "Back";
		this.Background.color = new Color32(255, 255, 255, 255);
		this.ActionWhenClick = callback;
		this.Opened = open;
		// Opened copies open, so a card shown face up ignores onOpenCard, while Closed is always
		// cleared.
		this.Closed = false;
		this.ParentPosition = parent_position;

        if (open)
        {
            this.Background.spriteName = sprite_name;
        }
        else
        {
            this.Background.spriteName = "Back";
        }
	}

	void OnClick() {
		if (this.ActionWhenClick != null) {
			this.ActionWhenClick();
		}	
	}

	public void onOpenCard(float duration = 0.15f, float delay = 0f) {
		// The flag is set even when the object is inactive, and in that case the sprite is not
		// swapped until show runs again.
		if (this.Opened) {
			return;
		}
		this.Opened = true;
		if (this.gameObject.activeSelf) {
            StartCoroutine(this.tweenRotateCard(true, duration, delay));
		}
	}

    public void onCloseCard(float duration = 0.2f)
    {
        if (this.Closed) {
			return;
		}
		this.Closed = true;
		if (this.gameObject.activeSelf) {
            StartCoroutine(this.tweenRotateCard(false, duration, 0f));
		}
    }

    /// <summary>
    /// A flip takes delay plus twice the duration, so opening with the defaults takes 0.3 seconds.
    /// The starting scale is captured so a zoomed card returns to its zoom.
    /// </summary>
    private IEnumerator tweenRotateCard(bool open, float duration, float delay)
    {
		yield return new WaitForSeconds(delay);

        Vector3 current_scale = this.gameObject.transform.localScale;
        this.tweenScale(current_scale, new Vector3(0, current_scale.y, current_scale.z), duration);
        yield return new WaitForSeconds(duration);
        if (open)
        {
            this.Background.spriteName = this.BackgroundSpriteName;
        }
        else
        {
            this.Background.spriteName = "Back";
        }
        this.tweenScale(new Vector3(0, current_scale.y, current_scale.z), current_scale, duration);
    }

	public void onZoomIn(float duration, float size = 1.2f) {
		// The tween always starts from scale 1, so with a size of 1.2 it goes to (1.2, 1.2, 1).
		this.tweenScale(Vector3.one, new Vector3(Vector3.one.x * size, Vector3.one.y * size, Vector3.one.z), duration);
	}

	public void onZoomOut(float duration, float size = 1f) {
		Vector3 current_scale = this.gameObject.transform.localScale;
		this.tweenScale(current_scale, new Vector3(Vector3.one.x * size, Vector3.one.y * size, Vector3.one.z), duration);
	}

	private void tweenScale(Vector3 from, Vector3 to, float duration) {
		TweenScale tween_scale = this.gameObject.GetComponent<TweenScale>();
		// The tween is reset before from and to are changed, so each call replays from its start.
		tween_scale.ResetToBeginning();
		tween_scale.from.Set(from.x, from.y, from.z);
		tween_scale.to.Set(to.x, to.y, to.z);
		tween_scale.duration = duration;
		tween_scale.PlayForward();
	}


	public void onMoveCard(Vector3 from, Vector3 to, float duration, bool world_space = true) {
		TweenPosition tween_position = this.gameObject.GetComponent<TweenPosition>();
		tween_position.ResetToBeginning();
        tween_position.from.Set(from.x, from.y, from.z);
		tween_position.to.Set(to.x, to.y, to.z);
		tween_position.worldSpace = world_space;
		tween_position.duration = duration;
		tween_position.PlayForward();
	}

    /// <summary>
    /// The card slides in local space from the origin to position without setting a duration, so
    /// the component's own duration and the rotation tween's configured values are used.
    /// </summary>
    public void onSortCard(Vector3 position)
    {
        TweenPosition tween_position = this.gameObject.GetComponent<TweenPosition>();
        tween_position.ResetToBeginning();
        tween_position.from.Set(0, 0, 0);
        tween_position.worldSpace = false;
        tween_position.to.Set(position.x, position.y, position.z);
        tween_position.PlayForward();

        TweenRotation tween_rotation = this.gameObject.GetComponent<TweenRotation>();
        tween_rotation.ResetToBeginning();
        tween_rotation.PlayForward();
    }

	public virtual void onSortCardNotEffect (Vector3 position, Quaternion rotation) {
		this.gameObject.transform.localScale = Vector3.one;
		this.gameObject.transform.localPosition = position;
		this.gameObject.transform.localRotation = rotation;
	}

	public void onSelectCard(bool selected) {
		Vector3 playerPosition = this.gameObject.transform.position;
		if (selected) {
			// A selected card rises 0.06 world units above ParentPosition.y, and deselecting it
			// returns the card to that height. X stays the same and Z becomes 0.
			Vector3 toPosition = new Vector3(playerPosition.x, this.ParentPosition.y + 0.06f, 0);
			this.onMoveCard(playerPosition, toPosition, 0.15f, true);	
		} else {
			Vector3 toPosition = new Vector3(playerPosition.x, this.ParentPosition.y, 0);
			this.onMoveCard(playerPosition, toPosition, 0.15f, true);	
		}
	}

	public void setDepth(int depth) {
		// Depth is set on the UISprite of this GameObject.
		this.gameObject.GetComponent<UISprite>().depth = depth;
	}
	
	public void showNameChooseCard (string name) {
		if (lblName != null) {
            lblName.gameObject.SetActive(true);
            lblName.text = name;
		}
	}
}
