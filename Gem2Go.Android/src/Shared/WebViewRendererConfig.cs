/*
 * Stores a block of JavaScript as a static HTML string for insertion into pages shown in a web
 * view. The script defines helpers: scrollToElement, which reports an element's page offset by
 * navigating to a custom-scheme URL instead of scrolling; a sibling-index function; a way to
 * attach one handler to several events; and animated slide up, slide down and toggle. On
 * DOMContentLoaded it sets up tab widgets, which show the first panel and switch panels on click
 * or Enter. It also sets up accordion widgets, which open the active-set item or the first item
 * unless the accordion has the closed-by-default class, and slide the previously open item shut
 * when another header is activated.
 */
using System;
namespace Gem2Go.Shared
{
    public partial class WebViewRendererConfig
    {
        /// <summary>
        /// No instance state exists here; additionalJs is static and can be read without
        /// constructing this class.
        /// </summary>
        public WebViewRendererConfig()
        {
        }
        /// <summary>
        /// The value includes the script tags, so it must be inserted as markup rather than run as
        /// bare script. indexInParent counts only element nodes, so whitespace text nodes do not
        /// shift tab indices: for childNodes text, li, text, li, the second li gets index 1 and
        /// shows the second content panel. slideUp and slideDown read offsetHeight to force a
        /// layout, so the starting height takes effect before the 400 ms transition, and they clear
        /// their inline styles after that delay. A keyup other than Enter is ignored, and
        /// activating the already open accordion item does nothing.
        /// </summary>
        public static string additionalJs =
        @"<script type=""text/javascript""> 
            

    function getOffset(el) {
        const rect = el.getBoundingClientRect();
        return {
            top: rect.top + window.pageYOffset,
            left: rect.left + window.pageXOffset
        };
    }
                    
    function scrollToElement(id) {
         var element = document.getElementById(id);
         var offsetTop = parseInt(getOffset(element).top);
         window.location = ""scrollinapptoanchor://""+offsetTop;
    }


    /* replace jQuery index() */
function indexInParent(node) {
	var children = node.parentNode.childNodes;
	var num = 0;
	for (var i = 0; i < children.length; i++) {
		if (children[i] == node) return num;
		if (children[i].nodeType == 1) num++;
	}
	return -1;
}

function addListenerMulti(el, s, fn) {
	var e = s.split("" "");
	for (i = 0; i < e.length; i++) {
		el.addEventListener(e[i], fn, false);
	}
}

/* SLIDE UP */
function slideUp(target) {
    var duration = 400;
	target.style.transitionProperty = ""height, margin, padding"";
	target.style.transitionDuration = duration + ""ms"";
	target.style.boxSizing = ""border-box"";
	target.style.height = target.offsetHeight + ""px"";
	target.offsetHeight;
	target.style.overflow = ""hidden"";
	target.style.height = 0;
	target.style.paddingTop = 0;
	target.style.paddingBottom = 0;
	target.style.marginTop = 0;
	target.style.marginBottom = 0;
	window.setTimeout(function() {
		target.style.display = ""none"";
		target.style.removeProperty(""height"");
		target.style.removeProperty(""padding-top"");
		target.style.removeProperty(""padding-bottom"");
		target.style.removeProperty(""margin-top"");
		target.style.removeProperty(""margin-bottom"");
		target.style.removeProperty(""overflow"");
		target.style.removeProperty(""transition-duration"");
		target.style.removeProperty(""transition-property"");
	}, duration);
}

/* SLIDE DOWN */
function slideDown(target) {
	var duration = 400;
    target.style.removeProperty(""display"");
	var display = window.getComputedStyle(target).display;
	if (display === ""none"") display = ""block"";
	target.style.display = display;
	var height = target.offsetHeight;
	target.style.overflow = ""hidden"";
	target.style.height = 0;
	target.style.paddingTop = 0;
	target.style.paddingBottom = 0;
	target.style.marginTop = 0;
	target.style.marginBottom = 0;
	target.offsetHeight;
	target.style.boxSizing = ""border-box"";
	target.style.transitionProperty = ""height, margin, padding"";
	target.style.transitionDuration = duration + ""ms"";
	target.style.height = height + ""px"";
	target.style.removeProperty(""padding-top"");
	target.style.removeProperty(""padding-bottom"");
	target.style.removeProperty(""margin-top"");
	target.style.removeProperty(""margin-bottom"");
	window.setTimeout(function() {
		target.style.removeProperty(""height"");
		target.style.removeProperty(""overflow"");
		target.style.removeProperty(""transition-duration"");
		target.style.removeProperty(""transition-property"");
	}, duration);
}

/* TOOGLE */
function slideToggle(target) {
	if (window.getComputedStyle(target).display === ""none"") {
		return slideDown(target);
	} else {
		return slideUp(target);
	}
}

/*ACHTUNG - das ist nur hier damit es immer geladen wird */
document.addEventListener(""DOMContentLoaded"", function() {
	Array.prototype.slice.call(document.querySelectorAll("".torreviaTabs"")).forEach(function(tab) {
		tab.querySelectorAll(""ul > li"").forEach(function(liEl, index) {
			if (index === 0) {
				liEl.classList.add(""torreviaTabsCurrent"");
			} else {
				liEl.classList.remove(""torreviaTabsCurrent"");
			}
		});

		Array.prototype.slice.call(tab.querySelectorAll(""div > .torreviaTabContent"")).forEach(function(liEl, index) {
			if (index == 0) {
				liEl.style.display = ""block"";
			} else {
				liEl.style.display = ""none"";
			}
		});

		Array.prototype.slice.call(tab.querySelectorAll(""ul > li"")).forEach(function(liEl) {
			liEl.setAttribute(""tabindex"", 0);
			addListenerMulti(liEl, ""click keyup"", function(evt) {
				if (evt.type == ""keyup"" && evt.key != ""Enter"") {
					return false;
				}

				var tab = liEl.closest("".torreviaTabs"");
				var clickedIndex = indexInParent(liEl.closest(""li""));

				Array.prototype.slice.call(tab.querySelectorAll(""ul > li"")).forEach(function(liEl) { liEl.classList.remove(""torreviaTabsCurrent"")});
				liEl.closest(""li"").classList.add(""torreviaTabsCurrent"");

				Array.prototype.slice.call(tab.querySelectorAll(""div > .torreviaTabContent"")).forEach(function(liEl, index) {
					if (index == clickedIndex) {
						liEl.style.display = ""block"";
					} else if (index != clickedIndex) {
						liEl.style.display = ""none"";
					}
				});
			});
		});
	});
});

/*ACHTUNG - das ist nur hier damit es immer geladen wird */
document.addEventListener(""DOMContentLoaded"", function() {
	Array.prototype.slice.call(document.querySelectorAll("".torreviaAccordion"")).forEach(function(accordion) {
		Array.prototype.slice.call(accordion.querySelectorAll("".torreviaAccordionActiveItem div"")).forEach(function(el, index) {
			if (index == 1) {
				el.style.display = ""none"";
			}
		});
		Array.prototype.slice.call(accordion.querySelectorAll("".torreviaAccordionActiveItem"")).forEach(function(el) { 
            el.classList.remove(""torreviaAccordionActiveItem"")}
        );

		var accordionHeader = Array.prototype.slice.call(accordion.querySelectorAll("".torreviaAccordionItem > div:first-of-type""));
		var accordionActiveItems = Array.prototype.slice.call(accordion.querySelectorAll("".torreviaAccordionActiveItem""));
        var accordionActiveSet = accordion.querySelector("".torreviaAccordionActiveSet"");

		//Der Barrierefreiheit wegen ;)
		accordionHeader.forEach(function(el) {
			el.setAttribute(""tabindex"", 0);
			if (el.nextElementSibling != null && el.nextElementSibling.style != null && el.nextElementSibling.style.display == ""block"") {
				el.nextElementSibling.style.display = """";
			}
            if(el.nextElementSibling != null && el.nextElementSibling.style != null){
			addListenerMulti(el, ""click keyup"", function(evt) {
				if (evt.type == ""keyup"" && evt.key != ""Enter"") {
					return false;
				}

				if (el.closest("".torreviaAccordionItem"") != accordion.querySelector("".torreviaAccordionActiveItem"")) {
					toggleTorreviaNewsAccordion(accordion, el.closest("".torreviaAccordionItem""));
				}
			});
            }
		});

        if(!accordion.classList.contains(""torreviaAccordionClosedDefault"")){
            if(accordionActiveSet == null || accordionActiveSet == undefined)
            {
                accordion.querySelector("".torreviaAccordionItem"").classList.add(""torreviaAccordionActiveItem"");
            }
            else{
                accordionActiveSet.classList.add(""torreviaAccordionActiveItem"");
            }
        }

        if(accordion.querySelector("".torreviaAccordionActiveItem .torreviaAccordionBody"") != null)
		    accordion.querySelector("".torreviaAccordionActiveItem .torreviaAccordionBody"").style.display = ""block"";

		function toggleTorreviaNewsAccordion(accordion, accordionItem) {
			var activeAccordionItem = accordionItem
				.closest("".torreviaAccordion"")
				.querySelector("".torreviaAccordionActiveItem"");

			if (accordionItem != activeAccordionItem && activeAccordionItem != null) {
				activeAccordionItem.classList.remove(""torreviaAccordionActiveItem"");
				slideUp(activeAccordionItem.querySelector("".torreviaAccordionBody""));
			}

			accordionItem.classList.toggle(""torreviaAccordionActiveItem"");
			slideToggle(accordionItem.querySelector("".torreviaAccordionBody""));
			accordion.querySelector(""div > .torreviaAccordionBody"").style.width = """";
		}
	});
});

    
        </script>";
    }
}
