// Photo cropping for CropService, on cropperjs 1.x (global Cropper).
window.cropper = (() => {
    let instance = null, ref = null, pending = 0;

    const dispose = () => {
        pending++;
        instance?.destroy();
        ref?.dispose();
        instance = ref = null;
    };

    return {
        // The editor asks for the cropper before its first render, so this waits for the image element.
        createCropper: async (imageId, dotnetRef) => {
            dispose();
            const id = pending;
            ref = dotnetRef;
            let image;
            while (!(image = document.getElementById(imageId))) {
                await new Promise(resolve => setTimeout(resolve, 50));
                if (id !== pending) return;
            }
            instance = new Cropper(image, { viewMode: 1 });
        },
        // Hands the crop to OnCropCompletedCallback as a JPEG data URL.
        apply: () => {
            ref.invokeMethodAsync('OnCropCompletedCallback', instance.getCroppedCanvas().toDataURL('image/jpeg'));
        },
        dispose
    };
})();
