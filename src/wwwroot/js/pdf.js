// PDF viewer for PdfJsService, on pdfjs-dist (loaded on first use from lib/pdfjs-dist/): every page is
// rendered to a canvas in the container, fitted to the container's width times the zoom.
window.pdfjs = (() => {
    let lib, current = null;
    const libUrl = (file) => new URL('lib/pdfjs-dist/' + file, document.baseURI).href;

    async function load(s) {
        try {
            lib ??= await import(libUrl('pdf.min.mjs'));
            lib.GlobalWorkerOptions.workerSrc = libUrl('pdf.worker.min.mjs');
            if (s !== current) return;
            s.ref.invokeMethodAsync('OnDocumentLoadStarted');
            s.task = lib.getDocument(s.url);
            s.doc = await s.task.promise;
            s.width = s.container.clientWidth;
        } catch (e) {
            return fail(s, e);
        }
        await render(s);
    }

    async function render(s) {
        const pass = ++s.pass, ratio = window.devicePixelRatio || 1, canvases = [];
        s.ref.invokeMethodAsync('OnDocumentRenderStarted');
        try {
            for (let i = 1; i <= s.doc.numPages; i++) {
                const page = await s.doc.getPage(i);
                const viewport = page.getViewport({ scale: s.zoom * s.width / page.getViewport({ scale: 1 }).width });
                const canvas = document.createElement('canvas');
                canvas.width = Math.floor(viewport.width * ratio);
                canvas.height = Math.floor(viewport.height * ratio);
                canvas.style.width = Math.floor(viewport.width) + 'px';
                canvas.style.height = Math.floor(viewport.height) + 'px';
                await page.render({ canvasContext: canvas.getContext('2d'), viewport, transform: [ratio, 0, 0, ratio, 0, 0] }).promise;
                if (s !== current || pass !== s.pass) return;
                canvases.push(canvas);
            }
        } catch (e) {
            return pass === s.pass && fail(s, e);
        }
        s.container.replaceChildren(...canvases);
        s.ref.invokeMethodAsync('OnDocumentRenderCompleted');
    }

    function fail(s, e) {
        if (s !== current) return;
        console.error(e);
        s.ref.invokeMethodAsync('OnError');
    }

    function zoom(step) {
        const s = current;
        if (!s?.doc) return;
        s.zoom = Math.min(Math.max(s.zoom + step, 0.5), 3);
        render(s);
    }

    function dispose() {
        if (!current) return;
        current.task?.destroy();
        current.ref.dispose();
        current = null;
    }

    return {
        // Returns at once; progress comes back through the callbacks. The caller calls again on each
        // render until its first call returns: the same file in the same element is left as it is.
        open: (containerId, fileUrl, dotnetRef) => {
            const container = document.getElementById(containerId);
            if (current?.url === fileUrl && current.container === container) return dotnetRef.dispose();
            dispose();
            current = { url: fileUrl, container, ref: dotnetRef, zoom: 1, pass: 0 };
            load(current);
        },
        increaseZoom: () => zoom(0.25),
        decreaseZoom: () => zoom(-0.25),
        dispose
    };
})();
