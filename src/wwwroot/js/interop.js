// Small interop helpers: culture storage (CultureService), scrolling (ScrollService) and
// outside clicks (OutsideHandleContainer).
window.blazorCulture = {
    get: () => localStorage.getItem('BlazorCulture'),
    set: (name) => localStorage.setItem('BlazorCulture', name)
};

window.scrollToElementId = (id) => {
    const element = document.getElementById(id);
    if (!element) return false;
    element.scrollIntoView({ behavior: 'smooth', block: 'start' });
    return true;
};

// The layout's scrolling element has the class "layout-wrapper"; without it the window scrolls.
window.scrollLayoutWrapperToTop = () => {
    (document.querySelector('.layout-wrapper') || window).scrollTo({ top: 0 });
    return true;
};

window.outsideClickHandler = {
    addEvent: (elementId, dotnetRef) => {
        window.addEventListener('click', (e) => {
            const element = document.getElementById(elementId);
            // The path is taken at dispatch, so a click target that re-rendering removed still counts as inside.
            if (element && !e.composedPath().includes(element)) {
                dotnetRef.invokeMethodAsync('InvokeClickOutside');
            }
        });
    }
};
