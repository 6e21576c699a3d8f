/*
 * Lets the player pan this object by holding the left mouse button and zoom it with the scroll
 * wheel. Dragging turns the mouse into a world point at the object's depth and moves the object by
 * how far that point moved since the last frame. The position is clamped to the bounds in the
 * parent's local space. Zooming scales the object uniformly, relative to its current scale and
 * within min and max. It then rescales the width of every child LineRenderer cached in Start. When
 * the object is selected, a gizmo draws the bounds rectangle.
 */
using UnityEngine;

public class CanvasDragger : MonoBehaviour
{
    [Header("Movement Settings")]
    [SerializeField] private Vector2 horizontalBounds = new Vector2(-5f, 5f);
    [SerializeField] private Vector2 verticalBounds = new Vector2(-5f, 5f);
    [SerializeField] private float dragSensitivity = 0.01f;
    
    [Header("Zoom Settings")]
    [SerializeField] private float zoomSpeed = 0.5f;
    [SerializeField] private float minScale = 0.5f;
    [SerializeField] private float maxScale = 3f;

    private Vector3 _dragOrigin;
    private bool _isDragging = false;
    private Transform _parentTransform;
    private Camera _mainCamera;
    /// <summary>
    /// The object is treated as uniformly scaled, so only localScale.x is read and tracked.
    /// </summary>
    private float _currentScale = 1f;
    
    private LineRenderer[] _lineRenderers;
    private float[] _originalLineWidths;
    
    /// <summary>
    /// The parent is cached once here, so clamping uses the parent the object had at Start.
    /// </summary>
    private void Start()
    {
        _parentTransform = transform.parent;
        _mainCamera = Camera.main;

        FindAndCacheLineRenderers();
        _currentScale = transform.localScale.x;
    }

    private void FindAndCacheLineRenderers()
    {
        // Only renderers present when Start runs are cached, so renderers added later are never
        // rescaled.
        _lineRenderers = GetComponentsInChildren<LineRenderer>();
        _originalLineWidths = new float[_lineRenderers.Length];

        for (int i = 0; i < _lineRenderers.Length; i++)
        {
            // Only startWidth is recorded; UpdateLineRenderersWidth later writes it to both ends.
            _originalLineWidths[i] = _lineRenderers[i].startWidth;
        }
    }

    private void Update()
    {
        HandleMouseDrag();
        HandleMouseZoom();
    }

    private void HandleMouseDrag()
    {
        // On the press frame only the origin is recorded, so the first movement happens on the
        // next frame.
        if (Input.GetMouseButtonDown(0))
        {
            _dragOrigin = GetWorldMousePosition();
            _isDragging = true;
            return;
        }
        else if (!Input.GetMouseButton(0))
        {
            _isDragging = false;
        }
        
        if (_isDragging)
        {
            Vector3 currentMousePos = GetWorldMousePosition();
            Vector3 dragVector = currentMousePos - _dragOrigin;
            
            Vector3 newPosition = transform.position + dragVector;

            // Clamping happens in the parent's local space, so the bounds move, rotate and scale
            // with the parent. Without a parent, world coordinates are clamped directly.
            var localPos = _parentTransform != null ? _parentTransform.InverseTransformPoint(newPosition) : newPosition;

            localPos.x = Mathf.Clamp(localPos.x, horizontalBounds.x, horizontalBounds.y);
            localPos.y = Mathf.Clamp(localPos.y, verticalBounds.x, verticalBounds.y);

            if (_parentTransform != null)
                transform.position = _parentTransform.TransformPoint(localPos);
            else
                transform.position = localPos;
            
            // The origin follows the mouse every frame, so each frame applies only the small
            // movement since the previous frame.
            _dragOrigin = currentMousePos;
        }
    }

    private Vector3 GetWorldMousePosition()
    {
        // Without a main camera this returns zero for both points, so the drag delta is zero and
        // nothing moves.
        if (_mainCamera == null)
            return Vector3.zero;
        
        Vector3 mousePos = Input.mousePosition;
        // The depth is the camera's z distance to the object, so ScreenToWorldPoint lands on the
        // plane the object sits on.
        mousePos.z = Mathf.Abs(_mainCamera.transform.position.z - transform.position.z);

        return _mainCamera.ScreenToWorldPoint(mousePos);
    }

    private void HandleMouseZoom()
    {
        float scrollInput = Input.mouseScrollDelta.y;
        
        // Scroll values within 0.01 of zero are treated as no input.
        if (Mathf.Abs(scrollInput) > 0.01f)
        {
            float zoomChange = scrollInput * zoomSpeed;
            
            // This works out to scale times (1 + scroll × zoomSpeed). At scale 1 with speed 0.5, a
            // scroll of +1 gives 1.5 and a scroll of −1 gives 0.5. A scroll of −2 gives 0, which
            // the clamp raises to minScale.
            float newScale = transform.localScale.x + zoomChange * transform.localScale.x;
            newScale = Mathf.Clamp(newScale, minScale, maxScale);
        
            // When the scale is already pinned at a limit, the clamped value equals the current
            // one and the update is skipped.
            if (Mathf.Abs(newScale - _currentScale) > 0.001f)
            {
                transform.localScale = Vector3.one * newScale;
                _currentScale = newScale;
            
                UpdateLineRenderersWidth();
            }
        }
    }

    private void UpdateLineRenderersWidth()
    {
        if (_lineRenderers == null || _originalLineWidths == null) 
            return;

        for (int i = 0; i < _lineRenderers.Length; i++)
        {
            if (_lineRenderers[i] != null)
            {
                // Width is the width cached in Start times the current scale. A cached width of
                // 0.1 at scale 3 gives 0.3.
                float newStartWidth = _originalLineWidths[i] * _currentScale;
                _lineRenderers[i].startWidth = newStartWidth;
                _lineRenderers[i].endWidth = newStartWidth;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Vector3 gizmoCenter;
        // The box spans the full bound ranges, so the default bounds of −5 to 5 give a box 10 by
        // 10, which is then scaled by localScale.x.
        Vector3 gizmoSize = new Vector3(horizontalBounds.y - horizontalBounds.x, verticalBounds.y - verticalBounds.x, 0.1f);

        float currentScale = transform.localScale.x;
        gizmoSize *= currentScale;

        // In play mode the parent cached in Start is used; in the editor the current parent is
        // read.
        if (_parentTransform != null && Application.isPlaying)
        {
            // The midpoint of the bounds is turned into a parent-space offset and added to the
            // parent's position.
            gizmoCenter = _parentTransform.position + _parentTransform.TransformVector(new Vector3((horizontalBounds.x + horizontalBounds.y) * 0.5f, (verticalBounds.x + verticalBounds.y) * 0.5f, 0));
        }
        else if (transform.parent != null)
        {
            Transform tempParent = transform.parent;
            gizmoCenter = tempParent.position + tempParent.TransformVector(new Vector3((horizontalBounds.x + horizontalBounds.y) * 0.5f, (verticalBounds.x + verticalBounds.y) * 0.5f, 0));
        }
        else
        {
            gizmoCenter = new Vector3((horizontalBounds.x + horizontalBounds.y) * 0.5f, (verticalBounds.x + verticalBounds.y) * 0.5f, transform.position.z);
        }
        Gizmos.DrawWireCube(gizmoCenter, gizmoSize);
    }

    private void OnValidate()
    {
        // Inspector edits during play re-apply widths from the cached originals and the current
        // scale.
        if (Application.isPlaying && _lineRenderers != null)
        {
            UpdateLineRenderersWidth();
        }
    }
}
