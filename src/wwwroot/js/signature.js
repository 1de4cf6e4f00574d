// Signature dialog (SignatureModal), on signature_pad (global SignaturePad): drawing on
// #signature-modal-canvas, or the typed name rendered onto #signature-modal-hiddencanvas.
// Both give a PNG data URL, or null when there is nothing.
window.signatureDialog = (() => {
    let pad = null;

    const showHint = (show) => {
        const hint = document.getElementById('signature-modal-hint');
        if (hint) hint.style.display = show ? '' : 'none';
    };

    const cleanup = () => {
        pad?.off();
        pad = null;
    };

    return {
        // Runs after every render: a canvas that already has its pad keeps it (and its drawing).
        initialize: (signature) => {
            const canvas = document.getElementById('signature-modal-canvas');
            if (pad?.canvas === canvas) return;
            cleanup();
            if (!canvas) return;
            const ratio = Math.max(window.devicePixelRatio || 1, 1);
            canvas.width = canvas.offsetWidth * ratio;
            canvas.height = canvas.offsetHeight * ratio;
            canvas.getContext('2d').scale(ratio, ratio);
            pad = new SignaturePad(canvas);
            pad.addEventListener('beginStroke', () => showHint(false));
            if (signature) pad.fromDataURL(signature, { ratio });
            showHint(!signature);
        },
        cleanup,
        getSignature: () => pad && !pad.isEmpty() ? pad.toDataURL() : null,
        getTypedText: (text) => {
            const canvas = document.getElementById('signature-modal-hiddencanvas');
            if (!canvas || !text?.trim()) return null;
            const ctx = canvas.getContext('2d');
            const font = getComputedStyle(document.getElementById('signature-text-input') || canvas).fontFamily;
            let size = canvas.height / 3;
            do ctx.font = `${size--}px ${font}`; while (size > 8 && ctx.measureText(text).width > canvas.width * 0.9);
            ctx.clearRect(0, 0, canvas.width, canvas.height);
            ctx.textAlign = 'center';
            ctx.textBaseline = 'middle';
            ctx.fillText(text, canvas.width / 2, canvas.height / 2);
            return canvas.toDataURL();
        },
        eraseSignature: () => {
            pad?.clear();
            showHint(true);
        }
    };
})();
